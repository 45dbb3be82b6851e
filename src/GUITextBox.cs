using UnityEngine;

/// <summary>
/// A legacy text box: it shows Text (or defaultText while empty) in its TextMesh, and a tap focuses
/// it so the on-screen keyboard types into it.
/// </summary>
public class GUITextBox : GUIControl
{
    public string defaultText = string.Empty;
    private string text = string.Empty;

    public string Text
    {
        get { return text; }
        set
        {
            text = value ?? string.Empty;
            var textMesh = GetComponentInChildren<TextMesh>();
            if (textMesh != null)
            {
                textMesh.text = string.IsNullOrEmpty(text) ? defaultText : text;
            }
        }
    }

    void OnMouseUpAsButton()
    {
        GUIInputManager.Focus(this);
    }
}
