/*
 * Keeps an InputField or Text on the same object showing the signed-in player's display name by
 * polling GameSparkUIManager's static account details about every 0.3 seconds. When details exist,
 * the field is rewritten only if the name or id changed since the last write. When details are
 * absent, the field is cleared and the Text shows a sign-in prompt, the initializing placeholder,
 * or an offline message once the service has been unavailable for more than 15 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class GSAutoFillUserName : MonoBehaviour
{
    private InputField _inputField;
    private string _oldName;
    private string _oldId;
    private Text _text;
    public string initializingPlaceholderText = "initializing...";
    private float _totalDisconnectedTime;

    private float interval = 0.3f;
    private float elapsed = 0.31f;

    void Awake()
    {
        _inputField = gameObject.GetComponent<InputField>();
        _text = gameObject.GetComponent<Text>();

        if (_inputField == null && _text == null)
        {
            // With neither component there is nothing to write, so the script disables itself and
            // Update never runs.
            enabled = false;
        }
    }

    void Start () {
        UpdateTexts();
    }
	
	// Update is called once per frame
	void Update () {
        elapsed += Time.deltaTime;
        _totalDisconnectedTime += Time.deltaTime;

        if (elapsed > interval)
        {
            UpdateTexts();
        }
    }

    private void UpdateTexts()
    {
        // Subtracting instead of zeroing keeps the leftover time: an elapsed of 0.35 becomes 0.05,
        // so the cadence does not drift with frame length.
        elapsed -= interval;

        if (GameSparkUIManager.CurrentAccountDetails != null)
        {
            _totalDisconnectedTime = 0;

            if (GameSparkUIManager.CurrentAccountDetails.DisplayName != _oldName || GameSparkUIManager.CurrentAccountDetails.UserId != _oldId)
            {
                _oldName = GameSparkUIManager.CurrentAccountDetails.DisplayName;
                _oldId = GameSparkUIManager.CurrentAccountDetails.UserId;

                if (_inputField != null)
                {
                    _inputField.text = _oldName;
                }

                if (_text != null)
                {
                    // The Text fades in from transparent over two seconds, and only when the shown
                    // account changes.
                    iTween.ColorFrom(_text.gameObject, new Color(0,0,0,0), 2.0f);
                    _text.text = _oldName;
                }
            }
        }
        else
        {
            _oldName = string.Empty;

            if (_inputField != null)
            {
                _inputField.text = string.Empty;
            }

            if (_text != null)
            {
                if (GameSparks.Core.GS.Available == true)
                {
                    _text.text = "Sign in";
                    _totalDisconnectedTime = 0;
                }
                else
                {
                    // Counts seconds since details were last present or the service was last
                    // available; past 15 the placeholder gives way to the offline message.
                    if (_totalDisconnectedTime > 15)
                    {
                        _text.text = "off line";
                    }
                    else
                    {
                        _text.text = initializingPlaceholderText;
                    }
                }
            }
        }
    }
}
