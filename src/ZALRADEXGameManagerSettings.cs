/*
 * Holds game-manager settings read from a JSON text resource with Json.NET. Instance loads the
 * resource on first access and keeps the result for later calls.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using System.IO;

public class ZALRADEXGameManagerSettings {
    const string SettingsAssetName = "ZALRADEXGameManagerSettings";
    const string SettingsAssetExtension = ".asset";
    const string SettingsPath = "ValviTix/Resources";
    static ZALRADEXGameManagerSettings instance;

    public static string UnityCloudAppId = "YOUR_UNITY_CLOUD_APP_ID";
    public static string UnityCloudAppSecret = "YOUR_UNITY_CLOUD_APP_SECRET";

    public bool EditorExpandAchievements { get; set; }

    public bool PostToNativeGameCenter { get; set; }

    public bool PostToZALRADEXGameCenter { get; set; }

    public bool PostToFacebookGameCenter { get; set; }

    public string ZALRADEXAppId { get; set; }

    public string AppVersion { get; set; }

    public string PuzzleBankAppId { get; set; }

    public string PuzzleBankAppSecret { get; set; }

    public string iTunesAppId { get; set; }

    public string iTunesLeaderboardId { get; set; }

    public string GooglePlayAppId { get; set; }

    public string AmazonAppId { get; set; }

    public string WindowsPhoneAppId { get; set; }

    public string WindowsStoreAppId { get; set; }

    public string BlackBerryAppId { get; set; }

    public string FacebookAppId { get; set; }

    public List<string> Achievements { get; set; }

    public static ZALRADEXGameManagerSettings Instance {
        get {
            if (instance == null) {
                // If the JSON yields null, instance stays null and the next access tries to load
                // again.
                instance = JSONObjectFromResource<ZALRADEXGameManagerSettings>("ZALRADEXGameManager_Settings");
            }
            return instance;
        }
    }

    /// <summary>
    /// The resource must exist in a Resources folder as a TextAsset; otherwise the cast gives null
    /// and reading its text throws NullReferenceException.
    /// </summary>
    public static T JSONObjectFromResource<T>(string resourceFileName) where T : class {
        TextAsset textAsset = Resources.Load(resourceFileName) as TextAsset;
        
        StringReader textReader = new StringReader(textAsset.text);
        string textForRead = textReader.ReadToEnd();

        // Json.NET matches JSON keys to the public properties by name; keys that are absent leave
        // the property at its default value, false or null.
        T ret = JsonConvert.DeserializeObject<T>(textForRead);

        return ret;
    }
}
