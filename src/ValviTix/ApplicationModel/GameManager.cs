/*
 * Keeps game settings and save slots in Unity PlayerPrefs behind an in-memory cache keyed by
 * integer id, and passes game events and setting changes to subscribers through static events. A
 * read checks the cache first, then PlayerPrefs under a key built from a fixed prefix and the id.
 * A write goes to PlayerPrefs first and then to the cache. A read that comes from storage raises
 * BasicSettingChanged, and so does a write that goes through. Values of type int, string, float,
 * double and bool map to PlayerPrefs primitives, and any other type is stored as JSON through
 * ZALRADEXDataManager. Save slots use the same setting path, with ids offset from
 * SaveGameMinIndex.
 */
using System;
using System.Collections.Generic;
using ValviTix;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using ValviTix.Leaderboard;
using ValviTix.Web;
using System.Runtime.Serialization;
using System.Globalization;
using Newtonsoft.Json;

namespace ValviTix.ApplicationModel
{
    /// <summary>
    /// Manages high level game states.
    /// </summary>
    public class GameManager
    {
        /// <summary>
        /// Ids 0 to 11 name the fixed settings, and each is stored under the shared setting key
        /// built from its number.
        /// </summary>
        public enum BasicSettingKeys
        {
            /// <summary>
            /// Id  #0
            /// </summary>
            ScreenName = 0,

            /// <summary>
            /// Id  #1
            /// </summary>
            SoundFxVolume,

            /// <summary>
            /// Id  #2
            /// </summary>
            MusicVolume,

            /// <summary>
            /// Id  #3
            /// </summary>
            AutoPauseSystemBackgroundMusic,

            /// <summary>
            /// Id  #4
            /// </summary>
            EnableVibrationFeedback,

            /// <summary>
            /// Id  #5
            /// </summary>
            ReviewOptedOut,

            /// <summary>
            /// Id  #6
            /// </summary>
            Reviewed,

            /// <summary>
            /// Id  #7
            /// </summary>
            ShowWelcomeScreen,

            /// <summary>
            /// Id  #8
            /// </summary>
            AskedToAutoPauseSystemBackgroundMusic,

            /// <summary>
            /// Id  #9
            /// </summary>
            OOBECompleted,

            /// <summary>
            /// Id  #10
            /// </summary>
            AutoSubmitScore,

            /// <summary>
            /// Id  #11
            /// </summary>
            CurrentClientVersion,

            /// <summary>
            /// Custom setting ids start here, above the fixed ids and below the DataBlobKeys range
            /// that begins at 10000.
            /// </summary>
            FirstCustomSetting = 1000
        }

        /// <summary>
        /// Ids for larger stored values; they share one number space and one key prefix with
        /// BasicSettingKeys, so the two enums must never give the same number to different data.
        /// </summary>
        public enum DataBlobKeys
        {
            PersonalBestStats = 10000,
            CurrentStats = 10001,
            LeaderBoardCache = 10002,
            /// <summary>
            /// SaveGameMinIndex and SaveGame0 are both 10100, so SaveGame1 through SaveGame9 take
            /// 10101 to 10109.
            /// </summary>
            SaveGameMinIndex = 10100,
            SaveGame0 = 10100,
            SaveGame1,
            SaveGame2,
            SaveGame3,
            SaveGame4,
            SaveGame5,
            SaveGame6,
            SaveGame7,
            SaveGame8,
            SaveGame9,
            /// <summary>
            /// One past SaveGame9; DeleteAllSavedGame uses it as an exclusive upper bound and
            /// clears 10100 to 10109.
            /// </summary>
            SaveGameMaxIndex = 10110,
            FirstCustomSetting = 11000
        }

        /// <summary>
        /// Holds the last value read or written for each id, boxed; a lookup with a different T
        /// than the cached value's type misses and falls back to PlayerPrefs, and the value read
        /// there then replaces the cached one.
        /// </summary>
        private static Dictionary<int, object> SettingCache = new Dictionary<int, object>();

        /// <summary>
        /// Subscribers get every broadcast GameEvent synchronously.
        /// </summary>
        public static event Action<GameEvent> EventOccured;
        /// <summary>
        /// Arguments are the id, the previous cached value (null when nothing was cached) and the
        /// new value.
        /// </summary>
        public static event Action<int, object, object> BasicSettingChanged;

        /// <summary>
        /// Invokes subscribers on the calling thread and then returns the same instance, so any
        /// changes subscribers make to its settable properties are visible to the caller; with no
        /// subscribers the event passes through unchanged.
        /// </summary>
        public static GameEvent BroadcastEvent(GameEvent e)
        {
            if (GameManager.EventOccured != null)
                GameManager.EventOccured.Invoke(e);
            return e;
        }

        public static GameEvent BroadcastEvent(int eventId)
        {
            GameEvent broadCast = new GameEvent() { Id = eventId };
            return BroadcastEvent(broadCast);
        }

        public static GameEvent BroadcastEvent(int eventId, object eventData)
        {
            GameEvent broadCast = new GameEvent() { Id = eventId, Data = eventData };
            return BroadcastEvent(broadCast);
        }
 
        /// <summary>
        /// Returns true when a value came from the cache or from PlayerPrefs, with output set to
        /// it; on a storage miss ReadSetting sets output to defaultValue and false is returned.
        /// Only a read from storage raises BasicSettingChanged, so repeated cache hits raise
        /// nothing. Example: the cache holds int 3 for id 1 and T is float, so the type test fails,
        /// the float is read from storage and cached over the 3, and the event reports 3 as the old
        /// value.
        /// </summary>
        public static bool TryGetBasicSettings<T>(int basicSettingsKey, T defaultValue, ref T output)
        {
            bool retVal = false;
            bool readFromFile = false;
            object oldValue = null;
            object cachedValue = null;
            try
            {
                if (SettingCache.TryGetValue(basicSettingsKey, out cachedValue))
                {
                    oldValue = cachedValue;
                    if (cachedValue is T)
                    {
                        output = (T)cachedValue;
                        readFromFile = true;
                    }
                }

                if (!readFromFile)
                {
                    // The invariant culture keeps the id digits unlocalized, so id 7 always maps
                    // to the prefix followed by 7, the same key that TrySetBasicSettings,
                    // HasSetting and DeleteAllSavedGame build.
                    var settingFileName = string.Format(CultureInfo.InvariantCulture, "ZALRADEXGameSetting_{0}", basicSettingsKey);
                    if (ReadSetting<T>(settingFileName, defaultValue, ref output))
                    {
                        readFromFile = true;
                        SettingCache[basicSettingsKey] = output;
                        retVal = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a JSON parse failure inside ReadSetting, is logged
                // rather than thrown, and no change event is raised.
                Debug.LogException(ex);
            }
            if (retVal)
            {
                RaiseSettingChangedEvent(basicSettingsKey, oldValue, output);
            }
            return readFromFile;
        }
        public static bool TrySetBasicSettings<T>(BasicSettingKeys basicSettingsKey, T value, bool forceOverride)
        {
            return TrySetBasicSettings((int)basicSettingsKey, value, forceOverride);
        }
        /// <summary>
        /// Returns true when the value was written, or when the cache already holds an equal value
        /// of type T and forceOverride is false; in that second case nothing is written and no
        /// event is raised. With forceOverride an equal value is written again, and the event fires
        /// with old and new values equal. Example: the cache holds true for id 4, so setting true
        /// without force returns true and leaves PlayerPrefs untouched.
        /// </summary>
        public static bool TrySetBasicSettings<T>(int basicSettingsKey, T value, bool forceOverride)
        {
            bool retVal = true;
            bool settingsChanged = false;
            object oldValue = null;
            var settingFileName = string.Format(CultureInfo.InvariantCulture, "ZALRADEXGameSetting_{0}", basicSettingsKey);

            try
            {
                // Equality uses the cached value's Equals, so for a reference type without value
                // equality a new but equal object still counts as changed.
                if (SettingCache.TryGetValue(basicSettingsKey, out oldValue)
                    && oldValue is T 
                    && ((T)oldValue).Equals(value))
                {
                    retVal = false;
                    settingsChanged = true;
                }

                if (!settingsChanged || forceOverride)
                {
                    // Cleared first so that an exception from WriteSetting leaves no event to
                    // raise; settingsChanged then keeps its earlier value.
                    retVal = false;
                    // Written through WriteSetting, with the same mapping that ReadSetting reads
                    // back.
                    settingsChanged = WriteSetting<T>(settingFileName, value);
                    if (settingsChanged)
                    {
                        // The cache is updated only after the write returns, so it never holds a
                        // value whose write threw.
                        SettingCache[basicSettingsKey] = value;
                        retVal = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
            if (retVal)
            {
                RaiseSettingChangedEvent(basicSettingsKey, oldValue, value);
            }
            return settingsChanged;
        }

        public static T GetBasicSetting<T>(BasicSettingKeys basicSettingsKey, T defaultValue)
        {
            return GetBasicSetting((int)basicSettingsKey, defaultValue);
        }
        /// <summary>
        /// Both outcomes give defaultValue on a miss, because TryGetBasicSettings already sets
        /// output to it; a first read from storage also raises BasicSettingChanged.
        /// </summary>
        public static T GetBasicSetting<T>(int basicSettingsKey, T defaultValue)
        {
            T output = defaultValue;
            if (GameManager.TryGetBasicSettings(basicSettingsKey, defaultValue, ref output))
            {
                return output;
            }
            return defaultValue;
        }
        public static void RaiseSettingChangedEvent(int basicSettingsKey, object oldValue, object output)
        {
            if (BasicSettingChanged != null)
            {
                BasicSettingChanged.Invoke(basicSettingsKey, oldValue, output);
            }
        }

        /// <summary>
        /// Maps T to a PlayerPrefs accessor: int and string directly, float and double through the
        /// float store (so a double comes back at single precision, with 0.1 reading as about
        /// 0.10000000149), bool as an int that is true when nonzero, and any other type through a
        /// JSON string after a warning is logged. A missing key or a null result gives
        /// defaultValue, and only PlayerPrefsException is caught, so a JSON parse error reaches the
        /// caller.
        /// </summary>
        public static T ReadSetting<T>(string key, T defaultValue)
        {
            try
            {
                if (!PlayerPrefs.HasKey(key))
                {
                    return defaultValue;
                }
                object result = null;
                if (typeof(T) == typeof(int))
                    result = PlayerPrefs.GetInt(key);
                else if (typeof(T) == typeof(string))
                    result = PlayerPrefs.GetString(key);
                else if (typeof(T) == typeof(double))
                    result = (double)PlayerPrefs.GetFloat(key);
                else if (typeof(T) == typeof(float))
                    result = PlayerPrefs.GetFloat(key);
                else if (typeof(T) == typeof(bool))
                    result = PlayerPrefs.GetInt(key) != 0;
                else
                {
                    Debug.LogWarning(string.Format("Unknown setting data type. Key:{0} Type:{1}. Trying to convert from string.", key, typeof(T)));
                    var jsonData = PlayerPrefs.GetString(key);
                    result = ZALRADEXDataManager.FromJsonString<T>(jsonData);
                }
                if (result != null)
                {
                    return (T)result;
                }
            }
            catch (PlayerPrefsException ex)
            {
                Debug.LogException(ex);
            }
            return defaultValue;

        }
        /// <summary>
        /// Uses the same mapping as the two-argument overload but logs no warning; returns true
        /// only when the key exists and a non-null value was produced, and otherwise sets output to
        /// defaultValue, which is how TryGetBasicSettings tells a stored value from a default.
        /// </summary>
        public static bool ReadSetting<T>(string key, T defaultValue, ref T output)
        {
            try
            {
                if (!PlayerPrefs.HasKey(key))
                {
                    output = defaultValue;
                    return false;
                }
                object result = null;
                if (typeof(T) == typeof(int))
                    result = PlayerPrefs.GetInt(key);
                else if (typeof(T) == typeof(string))
                    result = PlayerPrefs.GetString(key);
                else if (typeof(T) == typeof(double))
                    result = (double)PlayerPrefs.GetFloat(key);
                else if (typeof(T) == typeof(float))
                    result = PlayerPrefs.GetFloat(key);
                else if (typeof(T) == typeof(bool))
                    result = PlayerPrefs.GetInt(key) != 0;
                else
                {
                    var jsonData = PlayerPrefs.GetString(key);
                    result = ZALRADEXDataManager.FromJsonString<T>(jsonData);
                }
                if (result != null)
                {
                    output = (T)result;
                    return true;
                }
            }
            catch (PlayerPrefsException ex)
            {
                Debug.LogException(ex);
            }
            output = defaultValue;
            return false;
        }

        /// <summary>
        /// Mirrors ReadSetting's mapping so a value written here reads back with the same T: a
        /// double is narrowed to float, a bool becomes 1 or 0, and other types are stored as JSON.
        /// It returns true whenever it does not throw.
        /// </summary>
        public static bool WriteSetting<T>(string key, T input)
        {
            if (typeof(T) == typeof(int))
                PlayerPrefs.SetInt(key, (int)(object)input);
            else if (typeof(T) == typeof(string))
                PlayerPrefs.SetString(key, (string)(object)input);
            else if (typeof(T) == typeof(double))
                PlayerPrefs.SetFloat(key, (float)(double)(object)input);
            else if (typeof(T) == typeof(float))
                PlayerPrefs.SetFloat(key, (float)(object)input);
            else if (typeof(T) == typeof(bool))
                PlayerPrefs.SetInt(key, ((bool)(object)input == true ? 1 : 0));
            else
            {
                var dataJSonString = ZALRADEXDataManager.ToJsonString<T>(input);
                PlayerPrefs.SetString(key, dataJSonString);
            }
            // Flushes PlayerPrefs to disk on every write, so a setting is not left waiting for a
            // later save.
            PlayerPrefs.Save();
            return true;
        }

        /// <summary>
        /// Reads the string under this PlayerPrefs key and deserializes it with Json.NET; true
        /// means the key exists, even if the JSON yields null, and a parse error is thrown to the
        /// caller.
        /// </summary>
        static bool TryReadObjectFromFile<T>(string filePath, out T data)
        {
            data = default(T);
            if (PlayerPrefs.HasKey(filePath))
            {
                string jsonData = PlayerPrefs.GetString(filePath);
                data = JsonConvert.DeserializeObject<T>(jsonData);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Stores the JSON in PlayerPrefs without calling Save, and returns false only when
        /// PlayerPrefsException is thrown.
        /// </summary>
        static bool TrySaveObjectToFile<T>(string filePath, object data)
        {
            try
            {
                PlayerPrefs.SetString(filePath, JsonConvert.SerializeObject(data));
            }
            catch (PlayerPrefsException ex)
            {
                Debug.LogException(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Slot n maps to id 10100 + n, so slot 3 is 10103 (SaveGame3). The slot is not
        /// range-checked, so slot 10 gives 10110, which is outside what DeleteAllSavedGame clears.
        /// The forced override writes even when the cache holds an equal value, and the change
        /// event fires.
        /// </summary>
        public static bool TrySaveGame<T>(int gameSlot, T gameData)
        {
            var gameDataKey = (int)DataBlobKeys.SaveGameMinIndex + gameSlot;
            return TrySetBasicSettings(gameDataKey, gameData, true);
        }
        /// <summary>
        /// savedGame also serves as the default, so on a miss it is reset to its own value and the
        /// caller's data stays as passed in; true means a saved game was found.
        /// </summary>
        public static bool TryReadSavedGame<T>(int gameSlot, ref T savedGame)
        {
            var gameDataKey = (int)DataBlobKeys.SaveGameMinIndex + gameSlot;
            return TryGetBasicSettings(gameDataKey, savedGame, ref savedGame);
        }

        public static bool HasSavedGame(int gameSlot)
        {
            var gameDataKey = (int)DataBlobKeys.SaveGameMinIndex + gameSlot;
            return HasSetting(gameDataKey);
        }

        /// <summary>
        /// Checks PlayerPrefs only and not the cache, so it reflects what has been written to
        /// storage.
        /// </summary>
        public static bool HasSetting(int settingKeyIndex)
        {
            var key = string.Format(CultureInfo.InvariantCulture, "ZALRADEXGameSetting_{0}", settingKeyIndex);
            return PlayerPrefs.HasKey(key);
        }

        /// <summary>
        /// Removes ids 10100 to 10109 from both the cache and PlayerPrefs, without calling
        /// PlayerPrefs.Save and without raising BasicSettingChanged.
        /// </summary>
        public static void DeleteAllSavedGame()
        {
            for (int i = (int)DataBlobKeys.SaveGameMinIndex; i < (int)DataBlobKeys.SaveGameMaxIndex; i++)
            {
                var key = string.Format(CultureInfo.InvariantCulture, "ZALRADEXGameSetting_{0}", i);
                if(SettingCache.ContainsKey(i))
                {
                    SettingCache.Remove(i);
                }
                if(PlayerPrefs.HasKey(key))
                {
                    PlayerPrefs.DeleteKey(key);
                }
            }
        }

        /// <summary>
        /// Every member is private and marked DataMember, so its values are reached through
        /// data-contract serialization and not through members other code can call.
        /// </summary>
        [Serializable]
        [DataContract]
        public class GameStatistic
        {
            [DataMember]
            private int GameMode { set; get; }
            [DataMember]
            private DateTime DateAchievedUtc { set; get; }
            [DataMember]
            private DateTime DateSubmittedToLeaderboardUtc { set; get; }
            [DataMember]
            private object StatisticData { set; get; }
        }

        /// <summary>
        /// Carries an event id and payload to EventOccured subscribers; the constants list the ids
        /// for game start, pause, resume and end, and for weapon and unlock notifications.
        /// </summary>
        public class GameEvent
        {
            public int Id { set; get; }
            public object Data { set; get; }
            public string Message { set; get; }
            private bool IsHandled { set; get; }
            public const int GameStartId = 2;
            public const int GamePausedId = 3;
            public const int GameResumingId = 4;
            public const int GameEndId = 5;
            public const int ShowWeaponReloadWarningUI = 10;
            public const int FiredWeaponWithEmptyMagazine = 11;
            public const int WeaponUnlocked = 12;
            public const int AchievementUnlocked = 13;
        }
    }
}
