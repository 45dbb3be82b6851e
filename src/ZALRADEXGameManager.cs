/*
 * A persistent singleton MonoBehaviour for scores and achievements. SharedInstance reuses a
 * manager already in the scene, or creates one on a new GameObject that survives scene loads.
 * Awake claims the singleton slot, starts PuzzleBank with the app id from
 * ValviTixApplicationSettings and destroys any later duplicate. Each frame, Update nearly freezes
 * game time and pauses music while IsVideoAdRunning is set, and restores both afterwards.
 * SubmitScore sends scores to PuzzleBank only for players registered online. The leaderboard load
 * methods only record which load is in progress.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ValviTix.Services;

public class ZALRADEXGameManager : MonoBehaviour {
    // IDs of Achievements
    public static string GameCenterID = string.Empty;
    private static ZALRADEXGameManager _instance = null;
    public enum LeaderboardStatus {
        None = 0,
        LoadingFriendsScores,
        LoadingGlobalScores
    }
    private LeaderboardStatus _leaderboardStatus;

    /// <summary>
    /// Achievement ids to unlock after a post; Awake adds ACM_FRIENDLY to both lists.
    /// </summary>
    public List<string> AchievementsToUnlockAfterFacebookPost = new List<string>();
    public List<string> AchievementsToUnlockAfterTwitterPost = new List<string>();

    //For all platforms
    public static string iOSLeaderboardId = "stuck_skill_leaderboard";

    public static string ACM_SOLVED_1_LEVEL = "solved_1_level";
    public static string ACM_SOLVED_10_LEVELS = "solved_10_levels";
    public static string ACM_SOLVED_50_LEVELS = "solved_50_levels";
    public static string ACM_SOLVED_100_LEVELS = "solved_100_levels";
    public static string ACM_SOLVED_250_LEVELS = "solved_250_levels";
    public static string ACM_SOLVED_500_LEVELS = "solved_500_levels";
    public static string ACM_SOLVED_FIRST_ONLINE_LEVEL = "solved_first_online_level";
    public static string ACM_CREATED_FIRST_CUSTOM_LEVEL = "created_first_custom_level";
    public static string ACM_SUBMITTED_FIRST_ONLINE_LEVEL = "submitted_first_online_level";
    public static string ACM_SUBMITTED_10_ONLINE_LEVELS = "submitted_10_online_levels";
    public static string ACM_SUBMITTED_50_ONLINE_LEVELs = "submitted_50_online_levels";
    public static string ACM_FRIENDLY = "friendly";
    public static string ACM_SHARE_BEAR = "share_bear";
    public static string ACM_COLLECTED_100_STARS = "collected_100_stars";
    public static string ACM_COLLECTED_500_STARS = "collected_500_stars";
    public static string ACM_COLLECTED_1000_STARS = "collected_1000_stars";
    public static string ACM_COLLECTED_5000_STARS = "collected_5000_stars";
    public static string ACM_PERFECTIONIST = "perfectionist";
    public static string ACM_SMART_MOVE = "smart_move";
    public static string ACM_NEVER_GIVE_UP = "never_give_up";
    public static string ACM_BIGGEST_FAN = "biggest_fan";
    public static string ACM_RATE_APP = "rate_app";
    public static string ACM_STUCKER = "stucker";

    public static void LoadIntoScene () {
        // Reading SharedInstance is enough to find or create the manager; an error is logged only
        // if that still returns null.
        ZALRADEXGameManager instance = SharedInstance;
        if (instance == null) {
            Debug.LogError("Failed to load ZALRADEXGameManager.");
        }
    }

    public static ZALRADEXGameManager SharedInstance {
        get {
            if (_instance == null) {
                _instance = CreateInstance();
            }
            return _instance;
        }
    }

    private static ZALRADEXGameManager FindInstance () {
        return GameObject.FindObjectOfType<ZALRADEXGameManager>();
    }

    /// <summary>
    /// Reusing a scene object first keeps a single manager when one was placed in the scene by
    /// hand.
    /// </summary>
    private static ZALRADEXGameManager CreateInstance () {
        ZALRADEXGameManager instance = FindInstance();
        if (instance != null) {
            return instance;
        }

        GameObject instanceObject = new GameObject("_ZALRADEXGameManager");
        // AddComponent runs Awake at once while _instance is still null, so the new component
        // takes the slot before this method returns it.
        instance = instanceObject.AddComponent<ZALRADEXGameManager>();
        GameObject.DontDestroyOnLoad(instanceObject);

        return instance;
    }

    private void LoadSettings () {
        // Reads ValviTixApplicationSettings, which falls back to an empty settings object when its
        // asset is missing.
        PuzzleBank.Init(ValviTixApplicationSettings.SharedInstance.PuzzleBankAppId, "YOUR_PUZZLEBANK_APP_SECRET");
    }

    void Awake () {
        // Set before the singleton check, so a duplicate also sets it before it is destroyed.
        NativeGamerTag = "(not signed in)";

        // SharedInstance may have found this scene object before its Awake ran.
        if (_instance == null || _instance == this) {
            _instance = this;
            LoadSettings();
            GameObject.DontDestroyOnLoad(this.gameObject);

            //all Platforms
            InitPlatformSpecificLeaderboard();

            AchievementsToUnlockAfterFacebookPost.Add(ACM_FRIENDLY);
            AchievementsToUnlockAfterTwitterPost.Add(ACM_FRIENDLY);
        } else {
            Debug.LogWarning("Instantiating new instance of ZALRADEXGameManager when one already exists.");
            // Destroys the duplicate's whole GameObject immediately, together with any other
            // components on it.
            DestroyImmediate(this.gameObject);
        }
    }

    void Start () {
    }

    void Update () {
        // Video Ad
        if (IsVideoAdRunning) {
            // The threshold lets the pause happen only once: after timeScale is set to 0.0001,
            // later frames skip this block, so PauseMusic isn't called again.
            if (Time.timeScale > 0.0001f) {
                Time.timeScale = 0.0001f;
                SoundManager.PauseMusic();
            }
        }
        else if (Time.timeScale != 1f) { 
            Time.timeScale = 1f;
            SoundManager.ResumeMusic();
        }
    }

    private void InitPlatformSpecificLeaderboard () {
    }

    public void SubmitScore (string leaderboardId, float score1, float score2, float score3, float score4, Action<bool> completedCallback) {
        // Nothing is sent for players who are not registered online, and completedCallback gets
        // false. PuzzleBank keeps three scores a board, so score4 is not sent.
        if (ZALRADEXPlayer.SharedInstance.IsRegisteredOnline()) {
            PuzzleBank puzzleBank = PuzzleBank.SharedInstance;
            puzzleBank.SubmitScore(
                ZALRADEXPlayer.SharedInstance.Id, 0, leaderboardId, (int)score1, (int)score2, (int)score3, 0.0f, 0.0f, 0,
                result => {
                    // The callback gets true only for a Success status.
                    if (completedCallback != null) completedCallback(result.Status == ServiceResponseStatus.Success);
                }
            );
        } else if (completedCallback != null) {
            completedCallback(false);
        }
    }

    public bool SubmitAchievementProgress (float totalProgress, string achievementId) {
        return false;
    }

    public void ShowNativeLeaderboards () {
    }

    public string GetNativePlayerName (string platformSpecificPlayerId) {
        return "unknown";
    }

    public string NativeGamerTag { get; private set; }

    /// <summary>
    /// True from the first load call for as long as the status isn't None.
    /// </summary>
    public bool IsLoadingLeaderboard { get { return !(_leaderboardStatus == LeaderboardStatus.None); } }

    public bool LoadNativeGlobalLeaderboard (string leaderboardId, Action completedCallback) {
        // A second load, global or friends, is refused while any load is marked in progress.
        if (IsLoadingLeaderboard) {
            return false;
        }
        _leaderboardStatus = LeaderboardStatus.LoadingGlobalScores;


        return true;
    }

    public bool LoadNativeFriendsLeaderboard (string leaderboardId, Action completedCallback) {
        if (IsLoadingLeaderboard) {
            return false;
        }
        _leaderboardStatus = LeaderboardStatus.LoadingFriendsScores;

        return true;
    }

    public void PostToFacebook (string title, string message = null, Texture2D texture = null) {
    }

    public void PostToTwitter (string title, string message, Texture2D texture = null) {
    }

    /// <summary>
    /// Static, so it can be set without an instance; Update reads it every frame.
    /// </summary>
    public static bool IsVideoAdRunning { get; set; }
}
