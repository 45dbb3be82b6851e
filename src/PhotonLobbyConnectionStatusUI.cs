/*
 * Mirrors Photon's connection state into three icons and a status label, updating at once and then
 * twice a second. Each handled state turns on exactly one icon and sets the text. The connecting,
 * disconnecting and initializing states share the connecting icon. All four references must be
 * assigned, since none of them is null-checked.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhotonLobbyConnectionStatusUI : MonoBehaviour 
{
    public Image ConnectingIcon;
    public Image ConnectedIcon;
    public Image ConnectionFailedIcon;
    public Text StatusText;

    void Awake()
    {
        UpdateUIs();
        InvokeRepeating("UpdateUIs", 0.5f, 0.5f);
    }

    void UpdateUIs()
    {
        // States with no case here leave the icons and text as the last handled state set them.
        switch (PhotonNetwork.connectionState)
        {
            case ConnectionState.Connecting:
                ConnectedIcon.gameObject.SetActive(false);
                ConnectingIcon.gameObject.SetActive(true);
                ConnectionFailedIcon.gameObject.SetActive(false);
                StatusText.text = "connecting...";
                break;
            case ConnectionState.Connected:
                ConnectedIcon.gameObject.SetActive(true);
                ConnectingIcon.gameObject.SetActive(false);
                ConnectionFailedIcon.gameObject.SetActive(false);
                StatusText.text = "connected";
                break;
            case ConnectionState.Disconnecting:
                ConnectedIcon.gameObject.SetActive(false);
                ConnectingIcon.gameObject.SetActive(true);
                ConnectionFailedIcon.gameObject.SetActive(false);
                StatusText.text = "disconnecting...";
                break;
            case ConnectionState.Disconnected:
                ConnectedIcon.gameObject.SetActive(false);
                ConnectingIcon.gameObject.SetActive(false);
                ConnectionFailedIcon.gameObject.SetActive(true);
                // Disconnected shows the failure icon rather than a neutral one.
                StatusText.text = "disconnect";
                break;
            case ConnectionState.InitializingApplication:
                ConnectedIcon.gameObject.SetActive(false);
                ConnectingIcon.gameObject.SetActive(true);
                ConnectionFailedIcon.gameObject.SetActive(false);
                StatusText.text = "initializing...";
                break;
        }
    }
}
