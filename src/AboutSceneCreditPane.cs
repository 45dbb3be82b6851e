/*
 * Fills the credit pane's labels once at start with a configured title, the support email and the
 * Facebook page address from the shared application settings. A label is written only when it is
 * assigned and its source string is non-empty, so an empty setting leaves the authored text in
 * place; forceUpdate is raised after each write.
 */
using UnityEngine;


public class AboutSceneCreditPane : MonoBehaviour
{
    public ShadowedText titleText;
    public string title;

    public ShadowedText supportText;
    public ShadowedText facebookText;

    void Start()
    {
        if (titleText != null && string.IsNullOrEmpty(title) == false)
        {
            titleText.Text = title;
            titleText.forceUpdate = true;
        }

        if (supportText != null && string.IsNullOrEmpty(ValviTixApplicationSettings.SharedInstance.SupportEmail) == false)
        {
            supportText.Text = ValviTixApplicationSettings.SharedInstance.SupportEmail;
            supportText.forceUpdate = true;
        }

        if (facebookText != null && string.IsNullOrEmpty(ValviTixApplicationSettings.SharedInstance.FacebookPageUrl) == false)
        {
            facebookText.Text = ValviTixApplicationSettings.SharedInstance.FacebookPageUrl;
            facebookText.forceUpdate = true;
        }
    }
}
