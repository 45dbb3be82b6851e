using System;
using System.Globalization;
using System.Linq;
using BradaVik;

using UnityEngine;
using ValviTix.Services;

/// <summary>
/// Static facade over PlayerPrefs for player preferences. Each setter writes and saves at once, so
/// a value survives a crash right after it is changed.
/// </summary>
public class SettingsManager : MonoBehaviour
{

    private static bool? _isAdsEnabled;
    private static DateTime? _lastNonIncentivisedVideoAdsDate;
    private static bool? _isNativeGameCenterEnabled;
    private const string IsNativeGameCenterEnabledKey = "IsNativeGameCenterEnable";
    /// <summary>
    /// Gets or sets a value indicating whether this instance is ads enabled.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is ads enabled; otherwise, <c>false</c>.
    /// </value>
    public static bool IsAdsEnabled
    {
        get
        {
            // A missing key means ads are on. Any stored nonzero value also reads as on.
            if (PlayerPrefs.HasKey("IsAdsEnabled"))
            {
                return PlayerPrefs.GetInt("IsAdsEnabled") != 0;
            }
            return true;
        }
        set
        {
            PlayerPrefs.SetInt("IsAdsEnabled", value ? 1 : 0);
            PlayerPrefs.Save();
            // This keeps the ad manager in step with the stored flag. The getter does not push the
            // value back, so only writes made through this setter reach the ad manager.
            BradaVik.Ad.AdManager.IsEnabled = value;
        }
    }

    /// <summary>
    /// Gets or sets the last non incentivised video ads date.
    /// </summary>
    /// <value>
    /// The last non incentivised video ads date.
    /// </value>
    public static DateTime LastNonIncentivisedVideoAdsDate
    {
        get
        {
            if (PlayerPrefs.HasKey("LastNonIncentivisedVideoAdsDate"))
            {
                string lastNonIncentivisedVideoAdsDate = PlayerPrefs.GetString("LastNonIncentivisedVideoAdsDate");
                DateTime lastNonIncentivisedVideoAdsDateParsed;
                // The value is written and parsed with the invariant culture. If parsing fails, the
                // date falls back to DateTime.MinValue, so "never shown" and "unreadable" look the
                // same.
                if (DateTime.TryParse(lastNonIncentivisedVideoAdsDate, CultureInfo.InvariantCulture, DateTimeStyles.None, out lastNonIncentivisedVideoAdsDateParsed))
                {
                    _lastNonIncentivisedVideoAdsDate = lastNonIncentivisedVideoAdsDateParsed;
                }
                else
                {
                    _lastNonIncentivisedVideoAdsDate = DateTime.MinValue;
                }
                return _lastNonIncentivisedVideoAdsDate.Value;
            }
            return DateTime.MinValue;
        }
        set
        {
            // The date is stored as text because PlayerPrefs has no DateTime type.
            string strValue = value.ToString(CultureInfo.InvariantCulture);
            PlayerPrefs.SetString("LastNonIncentivisedVideoAdsDate", strValue);
            PlayerPrefs.Save();
            _lastNonIncentivisedVideoAdsDate = value;
        }
    }

    private static string IsNoAdPeriodEndedKey = "IsNoAdPeriodEnded";
    public static bool IsNativeGameCenterEnabled
    {
        get
        {
            // After the first read the value is cached for the rest of the process. PlayerPrefs
            // changes made elsewhere, including DeleteAll, are not seen until restart.
            if (_isNativeGameCenterEnabled.HasValue)
            {
                return _isNativeGameCenterEnabled.Value;
            }

            if (PlayerPrefs.HasKey(IsNativeGameCenterEnabledKey))
            {
                bool isEnable = PlayerPrefs.GetInt(IsNativeGameCenterEnabledKey) != 0;
                Debug.Log(string.Format("SettingsManager.IsNativeGameCenterEnabled has key: {0}", isEnable));
                _isNativeGameCenterEnabled = isEnable;
            }
            else
            {
                // Default value: enable.
                _isNativeGameCenterEnabled = true;
            }
            return _isNativeGameCenterEnabled.Value;
        }
        set
        {
            Debug.Log(string.Format("SettingsManager: Set IsNativeGameCenterEnabled to {0}.", value));
            // The write is skipped when the cached value already matches and is stored. A nullable
            // compared with a bool is false when the cache is empty; the HasKey check covers a first
            // write before any read, and a write after DeleteAll emptied the storage.
            if (_isNativeGameCenterEnabled != value || !PlayerPrefs.HasKey(IsNativeGameCenterEnabledKey))
            {
                PlayerPrefs.SetInt(IsNativeGameCenterEnabledKey, value ? 1 : 0);
                PlayerPrefs.Save();
                _isNativeGameCenterEnabled = value;
            }
        }
    }   

    public static bool IsNoAdPeriodEnd
    {
        get
        {
            if (PlayerPrefs.HasKey(IsNoAdPeriodEndedKey))
            {
                return PlayerPrefs.GetInt(IsNoAdPeriodEndedKey) != 0;
            }
            else
            {
                return false;
            }
        }
        set
        {
            PlayerPrefs.SetInt(IsNoAdPeriodEndedKey, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    private static string TargetFramerateKey = "TargetFrameRate";
    /// <summary>
    /// Gets or sets the target frame rate.
    /// </summary>
    /// <value>
    /// The target frame rate.
    /// </value>
    public static int TargetFramerate
    {
        get
        {
            if (PlayerPrefs.HasKey(TargetFramerateKey))
            {
                // Any stored value other than 30, such as 0 or 45, reads as 60, so callers only
                // ever see 30 or 60.
                return PlayerPrefs.GetInt(TargetFramerateKey) == 30 ? 30 : 60;
            }
            else
            {
                return 60;
            }
        }
        set
        {
            // The setter normalises the same way: 45 is stored as 60.
            PlayerPrefs.SetInt(TargetFramerateKey, value == 30 ? 30 : 60);
            PlayerPrefs.Save();
        }
    }

    private static string ShowLevelGoalKey = "ShowLevelGoal";
    /// <summary>
    /// Gets or sets a value indicating whether [show level goal].
    /// </summary>
    /// <value>
    ///   <c>true</c> if [show level goal]; otherwise, <c>false</c>.
    /// </value>
    public static bool ShowLevelGoal
    {
        get
        {
            if (PlayerPrefs.HasKey(ShowLevelGoalKey))
            {
                return PlayerPrefs.GetInt(ShowLevelGoalKey) != 0;
            }
            // Unlike the other getters, the first read writes the default of 1 to storage.
            PlayerPrefs.SetInt(ShowLevelGoalKey, 1);
            PlayerPrefs.Save();
            return true;
        }
        set
        {
            PlayerPrefs.SetInt(ShowLevelGoalKey, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    private static string OnlineLevelRightWavedKey = "OnlineLevelRightWaved";
    /// <summary>
    /// Gets or sets the  Be mindful that this is diff from the NotifyWhenNewOnlineLevelAdded option
    /// </summary>
    /// <value>
    ///   <c>true</c> if [online level right waved]; otherwise, <c>false</c>.
    /// </value>
    public static bool OnlineLevelRightWaved
    {
        get
        {
            if (PlayerPrefs.HasKey(OnlineLevelRightWavedKey))
            {
                return PlayerPrefs.GetInt(OnlineLevelRightWavedKey) != 0;
            }
            return false;
        }
        set
        {
            PlayerPrefs.SetInt(OnlineLevelRightWavedKey, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Deletes all game progress and statistics.
    /// </summary>
    public static void DeleteAllGameProgress()
    {
        ValviTix.ApplicationModel.GameManager.DeleteAllSavedGame();
        BingoPlayerStatistics.SharedInstance.ResetAllStats();
    }

    /// <summary>
    /// Deletes the player data.
    /// </summary>
    public static void DeletePlayerInfo()
    {
        ZALRADEXPlayer.DeletePlayerData();
    }

    /// <summary>
    /// Deletes all data.
    /// </summary>
    public static void DeleteAllData()
    {
        ZALRADEXPlayer player = ZALRADEXPlayer.SharedInstance;

        // This wipes every PlayerPrefs key, including the ad, frame-rate and game-center settings
        // above. The nullable caches keep their old values until restart.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();

        // The player is captured before the wipe, and then its data is saved back. This keeps the
        // player record while clearing every other preference.
        if (player != null)
        {
            ZALRADEXPlayer.SharedInstance.Save();
        }
    }
}
