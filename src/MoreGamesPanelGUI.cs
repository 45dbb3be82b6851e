/*
 * UI version of the listing panel. SetData stores the AppInfo, fills the Text fields and asks a
 * child AppIconLoader for the icon. It then hides all four store buttons and re-shows only those
 * whose id exists for the running platform. Each public click handler passes a store type to
 * NavigateToDownloadPage, which opens an external URL built from the stored appInfo. For that
 * reason SetData must run before any button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MoreGamesPanelGUI : MonoBehaviour
{
    public Text titleText;
    public Text descriptionText;
    public SpriteRenderer iconSprite;
    public Button windowsPhoneButton;
    public Button windowsStoreButton;
    public Button appleStoreButton;
    public Button googlePlayButton;

    /// <summary>
    /// Set by SetData and read by every click handler, so it is null until SetData has run.
    /// </summary>
    public AppInfo appInfo;

    public void SetData(AppInfo info)
    {
        appInfo = info;

        titleText.text = info.Name;
        descriptionText.text = info.Description;

        var appIconLoader = GetComponentInChildren<AppIconLoader>();
        if (appIconLoader != null)
        {
            appIconLoader.LoadAppIcon("AppIcons/" + info.IconName, true);
        }

        List<Transform> list = new List<Transform>();

        var platform = Application.platform;

        if (Application.isEditor)
        {
            platform = RuntimePlatform.Android;
        }

        // Hiding everything first makes the visible buttons depend only on this info, whatever
        // state the prefab started in.
        HideAllButtons();

        switch (platform)
        {
            case RuntimePlatform.MetroPlayerX86:
            case RuntimePlatform.MetroPlayerX64:
            case RuntimePlatform.MetroPlayerARM:
            case RuntimePlatform.WP8Player:
                // Windows builds can show both the Store and the Phone button for one entry.
                if (!string.IsNullOrEmpty(info.Win8AppId))
                {
                    // Show Windows Store download button
                    ShowButton(windowsStoreButton);
                }

                if (!string.IsNullOrEmpty(info.WP8AppId))
                {
                    // Show Windows Phone download button
                    ShowButton(windowsPhoneButton);
                }
                break;

            case RuntimePlatform.BlackBerryPlayer:
            case RuntimePlatform.SamsungTVPlayer:
            case RuntimePlatform.Android:
                if (!string.IsNullOrEmpty(info.AndroidAppId))
                {
                    // Show Google Play download button
                    ShowButton(googlePlayButton);
                }
                break;

            case RuntimePlatform.IPhonePlayer:
                if (!string.IsNullOrEmpty(info.iOSAppId))
                {
                    // Show Apple Play download button
                    ShowButton(appleStoreButton);
                }
                
                break;

            default:
                break;
        }
    }

    private void HideAllButtons()
    {
        // All four button fields must be assigned. A null one throws when its gameObject is read,
        // and this stops SetData before any button is shown.
        HideButton(windowsPhoneButton);
        HideButton(windowsStoreButton);
        HideButton(appleStoreButton);
        HideButton(googlePlayButton);
    }

    private void ShowButton(Button button)
    {
        button.gameObject.SetActive(true);
    }

    private void HideButton(Button button)
    {
        button.gameObject.SetActive(false);
    }

    public void OnWindowsPhoneButtonClicked()
    {
        NavigateToDownloadPage(StoreType.WindowsPhone);
    }

    public void OnWindowsStoreButtonClicked()
    {
        NavigateToDownloadPage(StoreType.WindowsStore);
    }

    public void OnAppleStoreButtonClicked()
    {
        NavigateToDownloadPage(StoreType.AppleAppStore);
    }

    public void OnGooglePlayButtonClicked()
    {
        NavigateToDownloadPage(StoreType.GooglePlayStore);
    }

    public void OnAmazonStoreButtonClicked()
    {
        NavigateToDownloadPage(StoreType.AmazonAppStore);
    }

    public void OnBlackBerryStoreButtonClicked()
    {
        NavigateToDownloadPage(StoreType.BlackBerryStore);
    }

    private void NavigateToDownloadPage(StoreType storeType)
    {
        // A placeholder: each supported case overwrites it, and the default case throws, so it is
        // never formatted as it stands.
        var baseUrl = "{0}";
        string storeAppId;

        // A non-empty short link id overrides the chosen store. Any button, including store types
        // that have no case below, then opens the short link.
        if (!string.IsNullOrEmpty(appInfo.NSTLLAppId))
        {
            Application.OpenURL("http://nstll.com/" + appInfo.NSTLLAppId);
            return;
        }

        // Only Windows Phone, Windows Store and Google Play have URL patterns. Any other store
        // type throws ArgumentOutOfRangeException when no short link id is set.
        switch (storeType)
        {
            case StoreType.WindowsPhone:
                baseUrl = "http://www.windowsphone.com/s?appid={0}";
                storeAppId = appInfo.WP8AppId;
                break;

            case StoreType.WindowsStore:
                baseUrl = "http://apps.microsoft.com/windows/app/{0}";
                storeAppId = appInfo.Win8AppId;
                break;

            case StoreType.GooglePlayStore:
                baseUrl = "https://play.google.com/store/apps/details?id={0}";
                storeAppId = appInfo.AndroidAppId;
                break;

            default:
                throw new System.ArgumentOutOfRangeException("Specified store type is not supported.");
        }

        // e.g. the Google Play id "com.valvitix.friends2048" gives the details page with
        // id=com.valvitix.friends2048.
        var url = string.Format(baseUrl, storeAppId);

        Application.OpenURL(url);
    }
}
