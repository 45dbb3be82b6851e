/*
 * Shows a share screen for a puzzle level and lets the user pass it on by email or by NFC. The
 * static ShareLevel stores the puzzle and a message template in static fields and then loads this
 * scene; the new scene instance reads those statics in Start. Start gives the template and the
 * puzzle to the share panel and begins a coroutine that builds the thumbnail. The Escape key
 * closes the NFC panel if it is open, and otherwise leaves for NavigateBackTarget or "MainMenu".
 */
using System.Collections;
using ValviTix.Services;
using BradaVik;
using UnityEngine;
using Object = UnityEngine.Object;

public class ShareScene : MonoBehaviour
{
    public static string SceneName = "Share";

    public ShareLevelPanel sharePanel;
    /// <summary>
    /// These statics outlive the scene load, so ShareLevel and other callers must set them before
    /// the scene starts. CreateThumbnail tries the thumbnail sources in order: cached Thumbnail,
    /// then raw image bytes, then URL.
    /// </summary>
    public static PuzzleData PuzzleData;
    public static byte[] PuzzleThumbnailData;
    public static string PuzzleThumbnailUrl;
    public static Thumbnail PuzzleThumbnail;
    public static bool shareCustomLevel = false;
    /// <summary>
    /// {0} is filled with the puzzle's shortid. ShareLevel overwrites this on every call, and Start
    /// copies the current value to the panel.
    /// </summary>
    public static string messageFormat = "Hey, check out this custom level I just created at\nhttp://skatequest.example/level={0}";
    public Vector2 thumbnailSize;
    public SpriteRenderer thumbnail;

    public GameObject NFCPanel;
    public GameObject NFCButton;
    public GameObject doneNFCButton;
    public GameObject cancelNFCButton;
    public float NFCCommunicationTimeout = 30.0f;

    /// <summary>
    /// When empty, NavigateBack falls back to "MainMenu".
    /// </summary>
    public static string NavigateBackTarget = string.Empty;

    /// <summary>
    /// For custom levels, a negative shortid picks a template with no {0}, so string.Format drops
    /// the id. For example, shortid -1 gives a plain message with no link. Non-custom levels always
    /// get the link template.
    /// </summary>
    public static void ShareLevel(PuzzleData puzzleData, bool customLevel)
    {
        shareCustomLevel = customLevel;
        
        if (customLevel)
        {
            if (puzzleData.shortid >= 0)
            {
                messageFormat = "Hey, check out this #SkateQuest level I just created at\nhttp://skatequest.example/level={0}";
            }
            else
            {
                messageFormat = "Hey, check out this #SkateQuest level I just created.";
            }
        }
        else
        {
            messageFormat = "Hey, check out this cool #SkateQuest puzzle at\nhttp://skatequest.example/level={0}";
        }
        PuzzleData = puzzleData;
        LevelLoader.LoadLevel(ShareScene.SceneName, null, true);
    }

    void Awake()
    {
        SoundManager.InvalidateInstance();
        SoundManager.PlayMusicWhenReady();
    }

    // Use this for initialization
    void Start()
    {
        SceneManager.Initialize();

        // The NFC button stays visible but is dimmed to half alpha when NFC is unsupported;
        // OnNFCButtonClicked checks support again, so the dimmed button does nothing.
        if (BradaVik.Utility.PlatformHelper != null && BradaVik.Utility.PlatformHelper.IsNFCSupported())
        {
            iTween.FadeTo(this.NFCButton, 1, 1);
        }
        else
        {
            iTween.FadeTo(this.NFCButton, 0.5f, 1);
        }

        this.sharePanel.messageFormat = messageFormat;
        // With no puzzle passed in, the panel's dataContext is left unassigned.
        if (PuzzleData == null)
        {
            StartCoroutine(InitFakePuzzle());
        }
        else
        {
            this.sharePanel.dataContext = PuzzleData;
        }

        // The panel receives thumbnailObject only when the coroutine ends, which can be after a
        // download, and the value can be null.
        StartCoroutine(CreateThumbnail());

        ProgressIndicator.Hide();
    }

    void OnDisable()
    {
        if (BradaVik.Utility.PlatformHelper != null)
        {
            BradaVik.Utility.PlatformHelper.StopSendingMessage();
            BradaVik.Utility.PlatformHelper.StopReceivingMessage();
        }
    }

    void Update()
    {
        // Escape is first offered to any open message box, and it navigates only if the message
        // box did not handle it.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!MessageBoxManager.HandleBackButton())
            {
                NavigateBack();
            }
        }
    }

    IEnumerator CreateThumbnail()
    {
        var newThumbnail = PuzzleThumbnail;
        var tex = newThumbnail == null ? null : newThumbnail.Texture;
        Sprite sprite = null;

        if (tex == null)
        {
            if (PuzzleThumbnailData != null)
            {
                // LoadImage replaces these placeholder dimensions with the decoded image's own
                // size.
                tex = new Texture2D(1280, 768);
                tex.LoadImage(PuzzleThumbnailData);
            }
            else if (!string.IsNullOrEmpty(PuzzleThumbnailUrl))
            {
                string url = PuzzleThumbnailUrl;
                var www = new WWW(url);
                yield return www;
                // On a download error or a missing texture, tex stays null, no sprite is set and
                // the panel gets a null thumbnail.
                if (string.IsNullOrEmpty(www.error) && www.texture != null)
                {
                    tex = www.texture;
                }
            }
        }

        if (tex != null)
        {
            sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));

            // Taking the smaller ratio fits the whole image inside thumbnailSize while keeping its
            // aspect. For example, thumbnailSize (640,480) with a 1280x768 texture gives ratios
            // 0.5 and 0.625, so the scale is 0.5.
            var maxScale = Mathf.Min((thumbnailSize.x / tex.width), (thumbnailSize.y / tex.height));
            thumbnail.transform.localScale = new Vector3(maxScale, maxScale, 1);
            thumbnail.sprite = sprite;
        }

        // A cached Thumbnail is passed on as it is; a Thumbnail is created only for a newly loaded
        // texture.
        if (newThumbnail == null && tex != null)
        {
            newThumbnail = new Thumbnail(tex);
        }

        this.sharePanel.thumbnailObject = newThumbnail;
    }

    IEnumerator InitFakePuzzle()
    {
        yield return null;
    }

    void OnEmailButtonClicked(GUIButton button)
    {
        var message = string.Format(messageFormat, PuzzleData.shortid);
        BradaVik.Utility.SendMail("Check out my #SkateQuest custom level I just created!", string.Empty, message);
    }

    void OnNFCButtonClicked(GUIButton button)
    {
        if (BradaVik.Utility.PlatformHelper == null || !BradaVik.Utility.PlatformHelper.IsNFCSupported())
        {
            return;
        }

        // Both NFC buttons start hidden; Cancel is shown only once the send has started.
        this.sharePanel.gameObject.SetActive(false);
        this.NFCPanel.gameObject.SetActive(true);
        this.doneNFCButton.SetActive(false);
        this.cancelNFCButton.SetActive(false);
        if (shareCustomLevel)
        {
            // The callback puts the share panel back for every result.
            bool sending = BradaVik.Utility.PlatformHelper.SendMessageViaNFC("Windows.SkateQuestMessage", PuzzleData.Content, NFCCommunicationTimeout, (result, data) =>
            {
                switch (result)
                {
                    case NFCComminicationResult.Success:
                        MessageBoxManager.ShowMessageBox("Success", "Your friend can enjoy this custom level now.");
                        this.NFCPanel.gameObject.SetActive(false);
                        this.sharePanel.gameObject.SetActive(true);
                        break;
                    case NFCComminicationResult.ErrorConnectionInUse:
                        // The panel is swapped back at once, before the user answers. Answering
                        // Yes stops the current send and starts this handler again with the same
                        // button.
                        MessageBoxManager.ShowMessageBox("Error",
                            "Device busy.", "Do you want to cancel sharing in progress?",
                            string.Empty, ZALRADEXMessageBoxButtons.YesNo,
                            (b, r) =>
                            {
                                if (r == ZALRADEXMessageBoxResult.Yes)
                                {
                                    BradaVik.Utility.PlatformHelper.StopSendingMessage();
                                    OnNFCButtonClicked(button);
                                }
                            });
                        this.NFCPanel.gameObject.SetActive(false);
                        this.sharePanel.gameObject.SetActive(true);
                        break;
                    default:
                        MessageBoxManager.ShowMessageBox("Unknown Error", "Please try again later.");
                        this.NFCPanel.gameObject.SetActive(false);
                        this.sharePanel.gameObject.SetActive(true);
                        break;
                }
            });
            // Cancel appears only after the send has been started, so the user cannot stop a send
            // that does not exist yet; a send that cannot start goes back to the share panel.
            this.cancelNFCButton.SetActive(sending);
            if (!sending)
            {
                MessageBoxManager.ShowMessageBox("Unknown Error", "Please try again later.");
                this.NFCPanel.gameObject.SetActive(false);
                this.sharePanel.gameObject.SetActive(true);
            }
        }
    }

    void OnDoneNFCButtonClicked(GUIButton Button)
    {
        if (BradaVik.Utility.PlatformHelper != null)
        {
            BradaVik.Utility.PlatformHelper.StopSendingMessage();
        }
        this.NFCPanel.SetActive(false);
        this.sharePanel.gameObject.SetActive(true);
    }

    void OnCancelNFCButtonClicked(GUIButton button)
    {
        if (BradaVik.Utility.PlatformHelper != null)
        {
            BradaVik.Utility.PlatformHelper.StopSendingMessage();
        }
        this.NFCPanel.SetActive(false);
        this.sharePanel.gameObject.SetActive(true);
    }

    void NavigateBack()
    {
        // Pressing back while the NFC panel is open acts as Cancel and stays in this scene.
        if (this.NFCPanel.activeSelf)
        {
            OnCancelNFCButtonClicked(null);
        }
        else if (!string.IsNullOrEmpty(NavigateBackTarget))
        {
            LevelLoader.LoadLevel(NavigateBackTarget, null, true);
        }
        else
        {
            LevelLoader.LoadLevel("MainMenu", null, true);
        }
    }
}
