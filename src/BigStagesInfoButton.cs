/*
 * Stage info button that passes clicks to its owner, either a BigStagesContainer or a
 * StageSmallContainer. When inactive it is tinted grey and its UIButtonColor is disabled. It also
 * lets the grid two levels up be dragged through it and shares press state through GridSlidable.
 */
using UnityEngine;

[AddComponentMenu("Gui/Button/SmallStageInfoButton")]
public class BigStagesInfoButton : UnityBehaviour {

	BigStagesContainer parent;
	StageSmallContainer smallParent;
	bool canPress;
	
	UISprite background;
	
	private UIDragObject drag;

	/// <summary>
	/// Delegates with a null BigStagesContainer, so parent stays null and OnClick falls through to
	/// smallParent.
	/// </summary>
	public void Init(StageSmallContainer parent, bool active)
	{
		smallParent = parent;
		Init((BigStagesContainer)null, active);
	}

	public void Init(BigStagesContainer parent, bool active)
	{
		this.parent = parent;
		canPress = active;
		
		background = GetComponentInChildren<UISprite>();
		if (background != null && active == false)
		{
			background.color = Color.gray;
		}

		var button = gameObject.GetComponent<UIButtonColor>();
		if (button != null)
		{
			button.enabled = active;
		}
	}

	private void OnEnable()
	{
		FindDragTarget();
	}

	private void Start()
	{
		FindDragTarget();
	}

	/// <summary>
	/// Only one owner receives the click; parent wins if both were set, and an inactive button does
	/// nothing.
	/// </summary>
	private void OnClick()
	{
		if ((parent != null) && (canPress))
		{
			parent.Click();
		}
		else if ((smallParent != null) && (canPress))
		{
			smallParent.click();
		}
	}

	private void FindDragTarget()
	{
		if (drag == null)
		{
			drag = GetComponent<UIDragObject>();
		}
		
		if (drag != null)
		{
			// The drag target is the grandparent, so the button has to sit two levels below the
			// grid object it should scroll.
			drag.target = this.transform.parent.parent;
			drag.enabled = GridSlidable.DragEnabled; 
		}
	}

	private void OnPress(bool pressed)
	{
		GridSlidable.isPressed = pressed;
	}
}
