/*
 * Runs an on-screen keyboard that registers itself with GUIInputManager on Start, shows either the
 * uppercase or the lowercase key set, and forwards pressed letters to GUIInputManager. A CAPS key
 * flips the layout instead of typing. Show and Hide slide mainUI by animating its origin and
 * switch the background on or off. Update deactivates mainUI once the keyboard has been hidden for
 * over a second. Setting UpdateAll reapplies the text layout to every key, including in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Keyboard : MonoBehaviour
{
    /// <summary>
    /// Static, so the visibility is shared by every Keyboard instance and can be read without a
    /// reference.
    /// </summary>
    public static bool IsVisible = false;
    public Vector2 LetterPosition = new Vector2(0, 0);
    public float KeyLineSpacing = 1;
    public TextAnchor KeyTextAnchor = TextAnchor.MiddleCenter;
    private bool isUpperCase = true;
    public Transform fullBackground;
    public FollowCamera mainUI;
    public Transform uppercaseKeys;
    public Transform lowercaseKeys;
    public bool UpdateAll = false;
    /// <summary>
    /// Seconds since the keyboard was last visible; it is reset on every frame while the keyboard
    /// is visible.
    /// </summary>
    private float hiddenElapsedTime = 0f;


    // Use this for initialization
    void Start ()
	{
        GUIInputManager.Keyboard = this;
        SetLayout();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (IsVisible)
        {
            hiddenElapsedTime = 0f;
        }
        else
        {
            hiddenElapsedTime += Time.deltaTime;
            // Example: Hide animates for 0.2 s, so deactivating after 1 s happens after the slide
            // finishes. Show reactivates mainUI before animating it back in.
            if (hiddenElapsedTime > 1f)
            {
                mainUI.gameObject.SetActive(false);
            }
        }

        if (UpdateAll)
        {
            // Cleared first, so each request reapplies the layout only once.
            UpdateAll = false;
            UpdateAllKeys();
        }
    }

    private void SetLayout()
    {
        this.uppercaseKeys.gameObject.SetActive(isUpperCase);
        this.lowercaseKeys.gameObject.SetActive(! isUpperCase);
    }

    private void ToggleLayout()
    {
        isUpperCase = ! isUpperCase;
        SetLayout();
    }

    private void KeyboardKeyPressed(object sender)
    {
        GUIControl control = sender as GUIControl;
        KeyboardKey keyboardKey = control.gameObject.GetComponent<KeyboardKey>();

        // Presses from controls that have no KeyboardKey component are ignored.
        if (keyboardKey != null)
        {
            this.HandleKey(keyboardKey);
        }
    }

    private void HandleKey(KeyboardKey key)
    {
        if (key.letter == "CAPS")
        {
            ToggleLayout();
        }
        else
        {
            GUIInputManager.KeyPressed(key.letter);
        }
    }

    private void CloseKeyboard()
    {
        this.Hide();
    }

    public void Hide()
    {
        // Only text-box focus is cleared; any other focused control keeps its focus.
        if (GUIInputManager.FocusedControl is GUITextBox)
        {
            GUIInputManager.Focus(null);
        }

        mainUI.AnimateOrigin(new Vector2(0.5f, 1f), 0.2f);
        fullBackground.gameObject.SetActive(false);
        IsVisible = false;
    }

    public void Show()
    {
        mainUI.gameObject.SetActive(true);
        mainUI.AnimateOrigin(new Vector2(0.5f, 0f), 0.2f);
        fullBackground.gameObject.SetActive(true);
        IsVisible = true;
    }

    private void UpdateAllKeys()
    {
        KeyboardKey []keys = this.gameObject.GetComponentsInChildren<KeyboardKey>();
        foreach (KeyboardKey key in keys)
        {
            if (key.keyTextMesh != null)
            {
                key.keyTextMesh.lineSpacing = KeyLineSpacing;
                key.keyTextMesh.anchor = KeyTextAnchor;
                // Keeps each text mesh's own z, so only x and y come from LetterPosition.
                key.keyTextMesh.transform.localPosition = new Vector3(LetterPosition.x, LetterPosition.y, key.keyTextMesh.transform.localPosition.z);
            }
        }
    }
}
