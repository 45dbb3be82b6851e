using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ValviTix.Services;

public class PlayerPanel : MonoBehaviour
{
    // Bubble
    public PlayerWelcomeBubbblePosition BubblePosition;

    public FollowCamera playerWelcomeBubble;
    public TextMesh playerWelcomeText;

    // OOBE
    public Transform oobePanel;
    public GUITextBox playerNameTextBox;
    public GUITextBox passcodeTextBox;
    public TextMesh nameSubmissionStatusText;

    public GameObject NonGUIInputBlocker;

    private Vector2 showPosition;
    private Vector2 hidePosition;
    private float bubbleAnimationDuration = 0.5f;
    private float bubbleVisibilityDuration = 3f;

    private string[] nameSubmissionStatusStrings = new []
    {
        "Saving<color=orange>.</color>..",
        "Saving.<color=orange>.</color>.",
        "Saving..<color=orange>.</color>",
        "Saving<color=orange>...</color>"
    };

    public Action ShowCustomProfilePane = null;
    public Action HideCustomProfilePane = null;
    public Action<string, string> AccountInfoUpdated = null;

    private bool checkInOnlineNeeded = false;
    private bool initialized = false;

    public bool userProfileEntryFormVisible = false;
    public GUISkin customSkinTitle;
    public GUISkin customSkin1;
    public float titleHeight = 30;
    public float titleSpacing = 0;
    public float labelHeight = 30;
    public float labelSpacing = 0;
    public float textboxSpacing = 0;
    public string tempPlayerName = null;
    public string tempPassword = null;
    private bool skinCreated = false;
    public float guiScale = 1.5f;
    public bool passwordChanged = false;

    private float yGUINudgeOffset = 0f;

    // Bubble control
    private float timeBeforeHideBubble = 0f;
    private float durationPerText = 1f;

    void Awake()
    {
        UpdateBubblePosition();
    }

    void Start()
    {
        UpdateBubblePosition();
    }

    // Update is called once per frame
    void Update()
    {
        if (!PuzzleBank.SharedInstance.IsReady)
            return;

        if (!this.initialized)
        {
            this.initialized = true;

            ZALRADEXPlayer zalradexPlayer = ZALRADEXPlayer.SharedInstance;

            if (zalradexPlayer == null)
            {
                this.TryRetrieveRegisteredPlayersForThisDevice();
            }
            else
            {
                this.InitKnownPlayerInfo(zalradexPlayer);
            }
            
        }

        if (this.checkInOnlineNeeded && ZALRADEXPlayer.SharedInstance != null)
        {
            this.checkInOnlineNeeded = false;
            this.CheckInOnline(ZALRADEXPlayer.SharedInstance);
        }

        if (NonGUIInputBlocker != null)
        {
            if (userProfileEntryFormVisible)
            {
                NonGUIInputBlocker.SetActive(true);
            }
            else
            {
                NonGUIInputBlocker.SetActive(false);
            }
        }
    }

    private void InitCustomSkin()
    {
        if (skinCreated) return;
        skinCreated = true;
    }

    private void OnGUI()
    {
        if (!userProfileEntryFormVisible)
        {
            return;
        }

        float screenCenterX = Screen.width / 2f;
        float screenCenterY = Screen.height / 2f;
        float dlgWidth = (Screen.width * 3f / 5f) * guiScale;
        float dlgHeight = (Screen.height * 3f / 4f) * guiScale;
        float dlgLeft = (Screen.width - dlgWidth) / 2;

        GUI.skin = customSkinTitle;
        GUIStyle titleStyle = new GUIStyle(GUI.skin.label);
        titleStyle.fontSize = (int)(guiScale * titleStyle.fontSize);

        GUI.skin = customSkin1;
        GUIStyle labelStyle = new GUIStyle(GUI.skin.label);
        labelStyle.fontSize = (int)(guiScale * labelStyle.fontSize);

        // use labelstyle for text box
        GUIStyle editStyle = new GUIStyle(GUI.skin.textField);
        editStyle.fontSize = labelStyle.fontSize;
        GUIStyle buttonStyle = new GUIStyle(GUI.skin.button);
        buttonStyle.fontSize = labelStyle.fontSize;

        Rect passwordEditRect = new Rect(dlgLeft, screenCenterY, dlgWidth, labelHeight * guiScale);
        Rect playerPassRect = new Rect(dlgLeft, screenCenterY - labelHeight * guiScale, dlgWidth, labelHeight * guiScale);
        Rect gamerTagEditRect = new Rect(dlgLeft, screenCenterY - 2f * labelHeight * guiScale, dlgWidth, labelHeight * guiScale);
        Rect playerTextRect = new Rect(dlgLeft, screenCenterY - 3f * labelHeight * guiScale, dlgWidth, labelHeight * guiScale);
        Rect titleTextRect = new Rect(dlgLeft, screenCenterY - (3f * labelHeight * guiScale + titleHeight * guiScale), dlgWidth, titleHeight * guiScale);
        Rect okButtonRect = new Rect(dlgLeft, screenCenterY + (labelHeight + 20) * guiScale, 150 * guiScale, labelHeight * guiScale);
        Rect cancelButtonRect = new Rect(dlgLeft + 160 * guiScale, screenCenterY + (labelHeight + 20) * guiScale, 150 * guiScale, labelHeight * guiScale);

        if (userProfileEntryFormVisible)
        {
            GUI.skin = customSkinTitle;

            GUI.Label(titleTextRect, "Account information", titleStyle);

            GUI.skin = customSkin1;

            GUI.Label(playerTextRect, "Gamer tag", labelStyle);
            GUI.SetNextControlName("GamerTagBox");
            tempPlayerName = GUI.TextField(gamerTagEditRect, tempPlayerName, editStyle);
            if (tempPlayerName.Length > 30)
                tempPlayerName = tempPlayerName.Substring(0, 30);
            
            GUI.Label(playerPassRect, "Password", labelStyle);
            GUI.SetNextControlName("PasswordBox");
            tempPassword = GUI.PasswordField(passwordEditRect, tempPassword, '*', editStyle);

            if (GUI.Button(okButtonRect, new GUIContent("Ok"), buttonStyle))
            {
                this.userProfileEntryFormVisible = false;
                if (this.AccountInfoUpdated != null)
                {
                    this.AccountInfoUpdated(this.tempPlayerName, this.tempPassword);
                }
            }

            if (GUI.Button(cancelButtonRect, new GUIContent("Cancel"), buttonStyle))
            {
                this.userProfileEntryFormVisible = false;
            }

            switch (GUI.GetNameOfFocusedControl())
            {
                case "GamerTagBox":
                    yGUINudgeOffset = -120f;
                    break;
                case "PasswordBox":
                    yGUINudgeOffset = -120f;
                    break;
                default:
                    yGUINudgeOffset = 0f;
                    break;
            }
        }
    }

    private void InitKnownPlayerInfo(ZALRADEXPlayer player)
    {
        bool isFirstTime = false;
        if (isFirstTime)
        {
            ShowProfilePane();
        }
        else
        {
            if (player == null)
            {
                player = ZALRADEXPlayer.CreateNewPlayer();
                player.Save();
            }
            this.playerNameTextBox.Text = this.playerNameTextBox.defaultText = player.gamertag;
            this.passcodeTextBox.Text = this.passcodeTextBox.defaultText = player.Password;
            this.tempPlayerName = player.gamertag;
            this.tempPassword = player.Password;
            if (this.tempPlayerName == null)
                this.tempPlayerName = string.Empty;
            if (this.tempPassword == null)
                this.tempPassword = string.Empty;
            
            if (!player.IsRegisteredOnline())
            {
                ShowProfilePane();
            }
            else
            {
                this.HideProfilePane();
                this.playerWelcomeText.text = string.Format("Hi {0}!", player.gamertag);
                this.ShowWelcomeBubble();
                this.CheckInOnline(player);
            }
        }
    }

    static bool ShowWelcomeBubbleOnce = false;

    private void ShowProfilePane()
    {
        if (this.ShowCustomProfilePane != null)
        {
            this.ShowCustomProfilePane();
        }
    }

    private void HideProfilePane()
    {
        if (this.HideCustomProfilePane != null)
        {
            this.HideCustomProfilePane();
        }
    }

    private void TryRetrieveRegisteredPlayersForThisDevice()
    {
        this.playerWelcomeText.text = "Loading player information...";
        this.ShowWelcomeBubble();
        StartCoroutine(this.RetrievedRegisteredPlayerInfoCoRo());
    }

    private void CheckInOnline(ZALRADEXPlayer player)
    {
        PuzzleBank pb = PuzzleBank.SharedInstance;
        pb.UpdatePlayerLastActive(player, (result) =>
        {
#if DEBUG == true
            if (result.Status == ServiceResponseStatus.Success)
            {
                Debug.LogFormat("Player Checkin Online completed successfully PlayerDevice.Name: {0}", result.Data.gamertag);
            }
            else
            {
                Debug.LogFormat("Player Checkin Online failed.");
            }
#endif
        });
    }

    private IEnumerator RetrievedRegisteredPlayerInfoCoRo()
    {
        PuzzleBank pb = PuzzleBank.SharedInstance;

        bool namesRetrieved = false;
        bool errorOccured = false;
        List<PlayerDevice> registeredUsers = new List<PlayerDevice>();
        pb.GetDeviceRegisteredUsers((result) =>
        {
            if (result.Status == ServiceResponseStatus.Success)
            {
                if (result.Data != null && result.Data.Count > 0)
                {
                    registeredUsers.AddRange(result.Data);
                }
            }
            else
            {
                errorOccured = true;
            }

            namesRetrieved = true;
        });

        while (!namesRetrieved)
        {
            yield return new WaitForSeconds(0.5f);
        }

        if (errorOccured)
        {
            // Player might have played before but the device registry is unavailable; do nothing.
        }
        else if (registeredUsers.Count == 0)
        {
            InitKnownPlayerInfo(null);
        }
        else
        {
            PlayerDevice firstPlayer = registeredUsers[0];

            ZALRADEXPlayer player = new ZALRADEXPlayer()
            {
                Id = firstPlayer.playerid,
                gamertag = firstPlayer.gamertag,
                LastActiveDate = firstPlayer.lastcheckindate
            };

            if (ZALRADEXPlayer.SharedInstance == null)
            {
                ZALRADEXPlayer.CreateNewPlayer();
            }

            ZALRADEXPlayer.SharedInstance.CopyDataFrom(player);
            ZALRADEXPlayer.SharedInstance.Save();

            InitKnownPlayerInfo(ZALRADEXPlayer.SharedInstance);
        }

        yield return null;
    }

    private void UpdateBubblePosition()
    {
        switch (this.BubblePosition)
        {
            case PlayerWelcomeBubbblePosition.Top:
                this.showPosition = new Vector2(0.5f, 1f);
                this.hidePosition = new Vector2(0.5f, -0.1f);
                this.playerWelcomeBubble.dock = ScreenDocking.TopCenter;
                break;

            case PlayerWelcomeBubbblePosition.Center:
                this.showPosition = new Vector2(0.5f, 0.5f);
                this.hidePosition = new Vector2(0.5f, 0.5f);
                this.playerWelcomeBubble.dock = ScreenDocking.MiddleCenter;
                break;

            case PlayerWelcomeBubbblePosition.Bottom:
                this.showPosition = new Vector2(0.5f, 0.0f);
                this.hidePosition = new Vector2(0.5f, 1.1f);
                this.playerWelcomeBubble.dock = ScreenDocking.BottomCenter;
                break;
        }
    }

    public void HideWelcomeBubble()
    {
        if (this.playerWelcomeBubble != null)
        {
            this.playerWelcomeBubble.AnimateOrigin(this.playerWelcomeBubble.dockOrigin, this.hidePosition, this.bubbleAnimationDuration);
        }
    }

    public void ShowWelcomeBubble(string text)
    {
        this.playerWelcomeText.text = text;
        this.ShowWelcomeBubble();
    }

    public void ShowWelcomeBubble(string text, bool forceShow)
    {
        if (forceShow)
            ShowWelcomeBubbleOnce = false;

        this.ShowWelcomeBubble(text);
    }

    public void ShowWelcomeBubble()
    {
        if (this.playerWelcomeBubble == null || ShowWelcomeBubbleOnce == true)
        {
            return;
        }

        ShowWelcomeBubbleOnce = true;
        if (this.playerWelcomeBubble.dock == ScreenDocking.MiddleCenter)
        {
            StartCoroutine(this.FadeInAndOutWelcomeBubble(0.5f, 1.5f, 0.3f));
        }
        else
        {
            this.playerWelcomeBubble.AnimateOrigin(this.playerWelcomeBubble.dockOrigin, this.showPosition, this.bubbleAnimationDuration);

            if (timeBeforeHideBubble > 0f)
            {
                timeBeforeHideBubble = bubbleVisibilityDuration;
            }
            else
            {
                StartCoroutine(this.DelayHideBubble(this.bubbleVisibilityDuration));
            }
        }
    }

    private IEnumerator FadeInAndOutWelcomeBubble(float fadeInTime, float visibleTime, float fadeOutTime)
    {
        if (this.playerWelcomeBubble.gameObject.activeInHierarchy)
        {
            iTween.FadeTo(this.playerWelcomeBubble.gameObject, 1f, fadeInTime);
            yield return new WaitForSeconds(fadeInTime + visibleTime);
        }
        else
        {
            playerWelcomeBubble.gameObject.SetActive(true);
            this.playerWelcomeBubble.transform.localScale = Vector3.zero;
            iTween.FadeTo(this.playerWelcomeBubble.gameObject, 0f, 0.5f);
            yield return new WaitForSeconds(0.5f);
            this.playerWelcomeBubble.transform.localScale = Vector3.one;
            iTween.FadeTo(this.playerWelcomeBubble.gameObject, 1f, fadeInTime);
            yield return new WaitForSeconds(fadeInTime + visibleTime);
        }
        
        iTween.FadeTo(this.playerWelcomeBubble.gameObject, 0f, fadeOutTime);
        yield return new WaitForSeconds(fadeOutTime);

        this.playerWelcomeBubble.gameObject.SetActive(false);
    }

    private IEnumerator DelayHideBubble(float delayTime = 3f)
    {
        this.timeBeforeHideBubble = delayTime;
        while (true)
        {
            this.timeBeforeHideBubble -= Time.deltaTime;

            if (this.timeBeforeHideBubble <= 0f)
            {
                break;
            }

            yield return new WaitForEndOfFrame();
        }

        if (this.playerWelcomeBubble.dockOrigin.y == this.showPosition.y)
        {
            this.HideWelcomeBubble();
        }
    }

    // Welcome prompt buttons
    public void WelcomePanelPrivacyButtonClicked()
    {
        Application.OpenURL("http://privacypolicy.example");
    }

    public void WelcomePanelLaterButtonClicked()
    {
        this.HideProfilePane();
    }

    public void WelcomePanelOkButtonClicked()
    {
        this.HideProgressText();
        string playerName = this.playerNameTextBox.Text;
        if (playerName != null) playerName = playerName.Trim();
        if (!string.IsNullOrEmpty(playerName))
        {
            this.SubmitPlayerInfo(playerName, this.passcodeTextBox.Text);
        }
        else
        {
            this.ShowProgressText(new string[] { "<color=red>Invalid name.</color>" }, 5f, 1);
        }
    }

    public void SubmitPlayerInfo(string gamerTag, string passcode)
    {   
        ZALRADEXPlayer player = new ZALRADEXPlayer();
        player.gamertag = gamerTag;
        player.Password = passcode;
        
        PuzzleBank pb = PuzzleBank.SharedInstance;
        if (pb != null)
        {
            this.ShowProgressText(this.nameSubmissionStatusStrings, 1f, int.MaxValue);
            pb.AddPlayer(player, (result) =>
            {
                this.HideProgressText();
                if (result.Status == ServiceResponseStatus.Success)
                {
                    var entityRes = result.Data;

                    if (ZALRADEXPlayer.SharedInstance == null)
                    {
                        ZALRADEXPlayer.CreateNewPlayer();
                    }

                    ZALRADEXPlayer.SharedInstance.CopyDataFrom(entityRes);
                    ZALRADEXPlayer.SharedInstance.Save();

                    // Shown even when the loading bubble has been shown already.
                    this.ShowWelcomeBubble(string.Format("Welcome {0}!", gamerTag), true);

                    this.HideProfilePane();

                    this.checkInOnlineNeeded = true;
                }
                else if (result.Status == ServiceResponseStatus.ErrorDuplicate)
                {
                    this.ShowProgressText(new string[] { "<color=red>Player name already exists.</color>",
                                              "<color=red>Player name already exists.</color>",
                                              "<color=red>Player name already exists.</color>", 
                                              string.Empty }, 0.5f, 5);
                }
                else
                {
                    MessageBoxManager.ShowMessageBox("Oops...", "Something went wrong.", "But that's ok, you can try again later.", "Please enjoy the game...", ZALRADEXMessageBoxButtons.Close, (b, result2) => { });
                }

                SoundManager.PlaySoundFx(null, "ButtonClicked");
            });
        }
    }

    private void ShowProgressText(string[] textList, float durationPerText, int loops)
    {   
        this.progressTextLoops = loops;
        this.progressTextList = textList;
        this.progressTextIndex = -1;
        this.progressTextElapsed = durationPerText;
        this.durationPerText = durationPerText;
        this.StartCoroutine(this.ShowProgressTextCoRo());
    }

    private void HideProgressText()
    {
        this.progressTextList = null;
    }

    private string[] progressTextList = null;
    private int progressTextIndex = 0;
    private float progressTextElapsed = 0;
    private int progressTextLoops = 0;
    
    private IEnumerator ShowProgressTextCoRo()
    {
        this.nameSubmissionStatusText.gameObject.SetActive(true);
        while (this.progressTextList != null && this.progressTextList.Length > 0)
        {
            this.progressTextElapsed += Time.deltaTime;
            while (this.progressTextElapsed > this.durationPerText)
            {
                this.progressTextElapsed -= this.durationPerText;
                this.progressTextIndex = (this.progressTextIndex + 1) % this.progressTextList.Length;
                if (this.progressTextIndex == 0)
                    this.progressTextLoops--;

                this.nameSubmissionStatusText.text = this.progressTextList[this.progressTextIndex];
            }

            yield return new WaitForEndOfFrame();
            if (this.progressTextLoops < 0)
                break;
        }

        this.nameSubmissionStatusText.gameObject.SetActive(false);
    }

}
