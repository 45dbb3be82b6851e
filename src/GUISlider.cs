using UnityEngine;

/// <summary>
/// A legacy slider: setting Value sends valueChangedMessage, with the slider as the argument, up from
/// the slider.
/// </summary>
public class GUISlider : GUIControl
{
    public string controlName = string.Empty;
    public float value;
    public string valueChangedMessage = "OnSliderValueChanged";

    public float Value
    {
        get { return value; }
        set
        {
            this.value = value;
            SendMessageUpwards(valueChangedMessage, this, SendMessageOptions.DontRequireReceiver);
        }
    }
}
