/*
 * Opens external links from the about screen: a prefilled support email, the publisher web site
 * and a Facebook page. The email and page addresses are read from the shared application settings
 * at click time. The parameterless methods are button hooks, and the object parameter is never
 * read.
 */
using UnityEngine;
using UnityEngine.UI;


public class AboutScene : SceneBase
{
    private void SendSupportEmail(object param)
    {
        // The mailto query asks the mail client to prefill the subject and body.
        Application.OpenURL(string.Format("mailto:{0}?subject=Support request&body=[type here]", ValviTixApplicationSettings.SharedInstance.SupportEmail));
    }

    private void PublisherButtonClicked(object param)
    {
        Application.OpenURL(@"http://www.publisher.example");
    }

    public void OnWebSiteButtonClicked()
    {
        PublisherButtonClicked(null);
    }

    public void OpenFacebookPage(object param)
    {
        Application.OpenURL(ValviTixApplicationSettings.SharedInstance.FacebookPageUrl);
    }

    public void OnFacebookButtonClicked()
    {
        OpenFacebookPage(null);
    }

    public void OnSupportEmailClicked()
    {
        Application.OpenURL(string.Format("mailto:{0}?subject=Support request&body=[type here]", ValviTixApplicationSettings.SharedInstance.SupportEmail));
    }
}
