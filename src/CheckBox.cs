/// <summary>
/// A GUI button that flips IsChecked on each tap before sending its message.
/// </summary>
public class CheckBox : GUIButton
{
    public bool IsChecked;

    protected override void OnClicked()
    {
        IsChecked = !IsChecked;
        base.OnClicked();
    }
}
