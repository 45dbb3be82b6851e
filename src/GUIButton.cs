using UnityEngine;

/// <summary>
/// A legacy GUI button: a tap on its collider sends clickedMessage, with the button itself as the
/// argument, to the target object (or up from the button when no target is set).
/// </summary>
public class GUIButton : GUIControl
{
    public object value;
    public GameObject target;
    public string clickedMessage;

    void OnMouseUpAsButton()
    {
        if (enabled)
        {
            OnClicked();
        }
    }

    protected virtual void OnClicked()
    {
        if (string.IsNullOrEmpty(clickedMessage))
        {
            return;
        }
        if (target != null)
        {
            target.SendMessage(clickedMessage, this, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            SendMessageUpwards(clickedMessage, this, SendMessageOptions.DontRequireReceiver);
        }
    }
}
