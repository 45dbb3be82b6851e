/*
 * Fills one world-space listing panel from an AppInfo. It sets the title and description, and asks
 * a child AppIconLoader to load the icon from Resources. It then instantiates a store button
 * prefab for each platform id that is present, parents the buttons under buttonsPanel and spreads
 * them in a horizontal row centred on that panel. Inside the editor the platform again counts as
 * Android.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoreGamesPanel : MonoBehaviour
{
    public ShadowedText titleText;
    public ShadowedText descriptionText;
    public SpriteRenderer iconSprite;
    public GameObject buttonsPanel;

    public void SetData(AppInfo info)
    {
        titleText.Text = info.Name;
        descriptionText.Text = info.Description;

        // The icon path is "AppIcons/" plus IconName, loaded from Resources. If the panel has no
        // loader child, no icon is set.
        var appIconLoader = GetComponentInChildren<AppIconLoader>();
        if (appIconLoader != null)
        {
            appIconLoader.LoadAppIcon("AppIcons/" + info.IconName, true);
        }

        // Collects the created button transforms so the layout pass at the end can position them.
        List<Transform> list = new List<Transform>();

        var platform = Application.platform;

        if (Application.isEditor)
        {
            platform = RuntimePlatform.Android;
        }

        switch (platform)
        {
            case RuntimePlatform.MetroPlayerX86:
            case RuntimePlatform.MetroPlayerX64:
            case RuntimePlatform.MetroPlayerARM:
            case RuntimePlatform.WP8Player:
                // On Windows both the Store and the Phone buttons can appear, Store first, so the
                // row can hold two buttons.
                if (!string.IsNullOrEmpty(info.Win8AppId))
                {
                    // Create game object
                    var appButton = Instantiate(Resources.Load("WindowsStoreAppButton")) as GameObject;
                    // The store id is handed to the DownloadGameButton inside the prefab, which
                    // owns the click behaviour.
                    var button = appButton.GetComponentInChildren<DownloadGameButton>();
                    button.appId = info.Win8AppId;
                    // Assigning parent directly keeps the world position. Scale is then forced to
                    // half size, and localPosition is set in the layout loop below.
                    appButton.transform.parent = buttonsPanel.transform;
                    appButton.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    list.Add(appButton.transform);
                }
                
                if (!string.IsNullOrEmpty(info.WP8AppId))
                {
                    // Create game object
                    var appButton = Instantiate(Resources.Load("WindowsPhoneAppButton")) as GameObject;
                    var button = appButton.GetComponentInChildren<DownloadGameButton>();
                    button.appId = info.WP8AppId;
                    appButton.transform.parent = buttonsPanel.transform;
                    appButton.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    list.Add(appButton.transform);
                }
                break;

            case RuntimePlatform.BlackBerryPlayer:
            case RuntimePlatform.SamsungTVPlayer:
            case RuntimePlatform.Android:
                if (!string.IsNullOrEmpty(info.AndroidAppId))
                {
                    // Create game object
                    var appButton = Instantiate(Resources.Load("GooglePlayAppButton")) as GameObject;
                    var button = appButton.GetComponentInChildren<DownloadGameButton>();
                    button.appId = info.AndroidAppId;
                    appButton.transform.parent = buttonsPanel.transform;
                    appButton.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    list.Add(appButton.transform);
                }
                break;

            case RuntimePlatform.IPhonePlayer:
                if (!string.IsNullOrEmpty(info.iOSAppId))
                {
                    // Create game object
                    var appButton = Instantiate(Resources.Load("IOSAppButton")) as GameObject;
                    var button = appButton.GetComponentInChildren<DownloadGameButton>();
                    button.appId = info.iOSAppId;
                    appButton.transform.parent = buttonsPanel.transform;
                    appButton.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    list.Add(appButton.transform);
                }
                break;

            default:
                break;
        }
        
        // Arrange the buttons
        if (list.Count > 0)
        {
            // The row is centred on x = 0: it starts at -(count-1)*interval/2 and steps by
            // interval. For example, two buttons land at x = -1.375 and 1.375, and a single button
            // sits at 0. All buttons sit at y = -0.5.
            var interval = 2.75f;
            var pos = new Vector3(0f, -0.5f, 0f);
            pos.x = (-(list.Count - 1) * interval) * 0.5f;
            for (int i = 0; i < list.Count; ++i)
            {
                list[i].localPosition = pos;
                pos.x += interval;
            }
        }
    }
}
