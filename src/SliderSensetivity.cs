/*
 * Edits one axis of InputManager.Sensetivity, with a slider for the magnitude and a checkbox for
 * inversion, stored as the axis's sign. Start and OnEnable split the stored value into the slider
 * value and the flag. OnSliderChange and the checkbox handler recombine them and write the axis
 * back, leaving the other axis untouched.
 */
using UnityEngine;


[AddComponentMenu("GuiBehaviour/Debug/SliderSensetivity")]
public class SliderSensetivity : UnityBehaviour
{
    public SliderDir Direction;
    private UISlider slider;
    public CheckBox checkBox;
    private bool Inverted;

    private void Start()
    {
        slider = this.gameObject.GetComponent<UISlider>();
        if (Direction == SliderDir.X)
        {
            // Unity's Mathf.Sign returns 1 for zero, so a zero axis reads as not inverted; -0.8
            // gives Inverted true and a slider value of 0.8.
            Inverted = Mathf.Sign(InputManager.Sensetivity.x) < 0;
            slider.sliderValue = Mathf.Abs(InputManager.Sensetivity.x);
        }
        else
        {         
            Inverted = Mathf.Sign(InputManager.Sensetivity.y) < 0;
            slider.sliderValue = Mathf.Abs(InputManager.Sensetivity.y);
        }
        checkBox.isChecked = Inverted;
        // Removing the handler first keeps it from being registered twice.
        checkBox.OnActivate -= OnActivate;
        checkBox.OnActivate += OnActivate;
    }

    private void OnEnable()
    {
        // OnEnable runs before Start on first activation, so the slider may not be fetched yet.
        if(slider == null)
            slider = this.gameObject.GetComponent<UISlider>();

        if (Direction == SliderDir.X)
        {
            Inverted = Mathf.Sign(InputManager.Sensetivity.x) < 0;
            slider.sliderValue = Mathf.Abs(InputManager.Sensetivity.x);
        }
        else
        {
            Inverted = Mathf.Sign(InputManager.Sensetivity.y) < 0;
            slider.sliderValue = Mathf.Abs(InputManager.Sensetivity.y);
        }
    }

    public void OnSliderChange()
    {
        if (slider == null) 
            slider = this.gameObject.GetComponent<UISlider>();

        if (Direction == SliderDir.X)
        {
            // The magnitude is clamped to 0.1..3 before the sign is applied: a slider value of 0
            // with Inverted set gives -0.1.
            InputManager.Sensetivity = new Vector3(Mathf.Clamp(slider.sliderValue, 0.1f, 3f) * (Inverted ? -1 : 1), InputManager.Sensetivity.y);
        }
        else
        {
            InputManager.Sensetivity = new Vector3(InputManager.Sensetivity.x, Mathf.Clamp(slider.sliderValue, 0.1f, 3f) * (Inverted ? -1 : 1));
        }
    }

    private void OnActivate(bool isActive)
    {

        Inverted = isActive;
        if (Direction == SliderDir.X)
        {
            InputManager.Sensetivity = new Vector3(Mathf.Clamp(slider.sliderValue, 0.1f, 3f) * (Inverted ? -1 : 1), InputManager.Sensetivity.y);
        }
        else
        {
            InputManager.Sensetivity = new Vector3(InputManager.Sensetivity.x, Mathf.Clamp(slider.sliderValue, 0.1f, 3f) * (Inverted ? -1 : 1));
        }
    }
}
