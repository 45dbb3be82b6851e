using System.Collections;
using UnityEngine;

public class SceneBase : MonoBehaviour
{
    public static string NavigateBackTarget;
    public bool HandleHardwareBackButton;
    public bool CloseAppOnBackButton;
    public string SceneName = "SceneBase";
    public string DefaultBackTarget = "MainMenu";
    public bool playBackgroundMusic = true;
    public string backgroundMusicName = "SceneCommon";

    private bool initializationStarted;
    private bool initializationCompleted;
    protected bool navigatedAway;
    
    #region Properties

    public bool IsInitialized { get { return this.initializationCompleted; } }

    #endregion

    #region MonoBehaviour events

    void Awake()
    {
        this.OnAwakeOverride();
    }
    
    protected virtual void OnAwakeOverride()
    {
    }
    
    void Start()
    {
        this.OnStartOverride();
    }

    protected virtual void OnStartOverride()
    {
    }

    void Update()
    {
        this.InitializeAsync();

        OnUpdateOverride();
    }

    protected virtual void OnUpdateOverride()
    {
        this.ProcessESCKeyIfAny();
    }

    #endregion
    
    #region Private functions

    private void ProcessESCKeyIfAny()
    {
        bool shouldHandleHardwareBackButton = false;
#if UNITY_EDITOR
        shouldHandleHardwareBackButton = true;
#elif !UNITY_EDITOR && (UNITY_IOS || UNITY_STANDALONE || UNITY_ANDROID || UNITY_WP8)
        shouldHandleHardwareBackButton = true;
#endif
        if (shouldHandleHardwareBackButton && Input.GetKeyDown(KeyCode.Escape))
        {
            var messageBoxesHandled = MessageBoxManager.HandleBackButton();

            if (!messageBoxesHandled)
            {
                GameSparksProfileUI profile = FindObjectOfType<GameSparksProfileUI>();
                if (profile != null && profile.IsVisible)
                {
                    profile.Hide();
                    messageBoxesHandled = true;
                }
            }

            if (!messageBoxesHandled)
            {
                this.HandleBackButton();
            }
        }
    }

    #endregion

    #region Initialization

    private void InitializeAsync()
    {
        if (!this.initializationStarted)
        {
            this.initializationStarted = true;
            this.StartCoroutine(this.InitializeCoro());
        }
    }
    
    private IEnumerator InitializeCoro()
    {
        SceneManager.Initialize();
        this.InitBackgroundMusic();
        ProgressIndicator.Hide();
        this.initializationCompleted = true;
        yield return null;
    }

    private void InitBackgroundMusic()
    {
        this.StartCoroutine(this.OnInitBackgroundMusic());
    }

    protected virtual IEnumerator OnInitBackgroundMusic()
    {
        if (this.playBackgroundMusic)
        {
            SoundManager.InvalidateInstance();
            SoundManager.PlayMusicWhenReady(null, this.backgroundMusicName, 1f);
            
            yield return new WaitForEndOfFrame();

            SceneManager.Initialize();

            yield return new WaitForEndOfFrame();
        }
    }

    #endregion

    #region Navigation

    public void NavigateBack()
    {
        this.NavigateBack(null);
    }

    private void NavigateBack(object control)
    {
        this.OnNavigatingFrom(control);
    }

    public bool HandleBackButton()
    {
        if (this.navigatedAway)
        {
            return false;
        }

        return this.OnBackButtonPressed();
    }

    protected virtual bool OnBackButtonPressed()
    {
        if (this.OnBackButtonPressedOverride())
        {
            return this.OnNavigatingFrom(null);
        }

        return false;
    }

    protected virtual bool OnBackButtonPressedOverride()
    {
        return true;
    }

    protected virtual bool OnNavigatingFrom(object param)
    {
        // Navigate back
        string targetLevelName = string.Empty;

        if (!string.IsNullOrEmpty(NavigateBackTarget))
        {
            targetLevelName = NavigateBackTarget;
            NavigateBackTarget = null;
        }
        else if (!string.IsNullOrEmpty(this.DefaultBackTarget))
        {
            targetLevelName = this.DefaultBackTarget;
        }
        else if (this.CloseAppOnBackButton)
        {
            bool cancel = false;
            this.OnApplicationClosing(ref cancel);
            if (!cancel)
            {
                this.navigatedAway = true;
                Application.Quit();
                return true;
            }

            targetLevelName = "MainMenu";
        }
        else
        {
            targetLevelName = "MainMenu";
        }

        if (!string.IsNullOrEmpty(targetLevelName) && Application.loadedLevelName != targetLevelName)
        {
            LevelLoader.LoadLevel(targetLevelName, null, true);
            this.navigatedAway = true;
        }

        return true;
    }

    protected virtual void OnApplicationClosing(ref bool cancel)
    {
    }

    #endregion
}
