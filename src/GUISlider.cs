/// <summary>
/// A legacy slider: the control's name and its value, handed to the OnSliderValueChanged handler.
/// </summary>
public class GUISlider : GUIControl
{
    public string controlName = string.Empty;
    public float value;
}
