using UnityEngine;

/// <summary>
/// A legacy slider: a new value sends OnSliderValueChanged, with the slider itself as the argument,
/// up from the slider, and the handler reads the control's name and its value.
/// </summary>
public class GUISlider : GUIControl
{
    public string controlName = string.Empty;
    private float sliderValue;

    public float value
    {
        get { return sliderValue; }
        set
        {
            if (sliderValue != value)
            {
                sliderValue = value;
                SendMessageUpwards("OnSliderValueChanged", this, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
