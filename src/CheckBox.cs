/*
 * A toggle whose click flips isChecked and raises OnActivate with the new state, while Update
 * shows the active sprite to match.
 */
using System;
using UnityEngine;


public class CheckBox : UnityBehaviour
{
    public UISprite ActiveSprite;

    public bool isChecked;
	
	public event Action<bool> OnActivate;

	public void Check(bool value)
	{
		isChecked = value;
		if (OnActivate != null) OnActivate(isChecked);
	}

	void OnClick()
	{
        isChecked = !isChecked;
        if (OnActivate != null) OnActivate(isChecked);
	}
	
	void Start()
	{

	}
	
	void Update()
	{
        // Because this polls every frame, code that writes isChecked directly still updates the
        // sprite, even though no event fires.
        ActiveSprite.gameObject.SetActive(isChecked);
	}

}
