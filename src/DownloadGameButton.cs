using UnityEngine;

public enum StoreType
{
    WindowsPhone,
    WindowsStore,
    AppleAppStore,
    GooglePlayStore,
    AmazonAppStore,
    BlackBerryStore
}

/// <summary>
/// A store button of the more-games list: a tap opens the app's page, storeUrlFormat (set on the
/// button's prefab) filled with appId.
/// </summary>
public class DownloadGameButton : MonoBehaviour
{
    public string appId;
    public string storeUrlFormat = "{0}";

    void OnMouseUpAsButton()
    {
        Application.OpenURL(string.Format(storeUrlFormat, appId));
    }
}
