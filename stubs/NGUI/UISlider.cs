// Stand-in for NGUI's UISlider: a value in [0, 1], sent as OnSliderChange when it changes.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnSliderChange";
	public int numberOfSteps;
	float mValue = 1f;
	bool awake;

	public float sliderValue
	{
		get { return value; }
		set { this.value = value; }
	}

	public float value
	{
		get
		{
			float v = Mathf.Clamp01(mValue);
			return numberOfSteps > 1 ? (float)System.Math.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1) : v;
		}
		set
		{
			float before = this.value;
			mValue = value;
			if (awake && before != this.value)
				Notify();
		}
	}

	void Notify()
	{
		GameObject go = eventReceiver != null ? eventReceiver : gameObject;
		go.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
	}

	void Awake()
	{
		awake = true;
	}

	void Start()
	{
		Notify();
	}
}
