using UnityEngine;

/// <summary>
/// A tutorial or tip that can be suppressed for good; its state is kept in PlayerPrefs under
/// settingKey, and ResetAllTutorialSettings brings every one of them back.
/// </summary>
public class UITutorial : MonoBehaviour
{
    private const string SettingKeyPrefix = "UITutorial-";
    private const string AllKeysSettingKey = "UITutorial-AllKeys";

    public string settingKey = string.Empty;
    public bool suppressed;
    public bool suppressWhenTapped;

    public void ReadSetting()
    {
        suppressed = PlayerPrefs.GetInt(SettingKeyPrefix + settingKey, 0) == 1;
    }

    public void Suppress()
    {
        suppressed = true;
        PlayerPrefs.SetInt(SettingKeyPrefix + settingKey, 1);
        var keys = PlayerPrefs.GetString(AllKeysSettingKey, string.Empty);
        if (!("\n" + keys).Contains("\n" + settingKey + "\n"))
        {
            PlayerPrefs.SetString(AllKeysSettingKey, keys + settingKey + "\n");
        }
        PlayerPrefs.Save();
    }

    public static void ResetAllTutorialSettings()
    {
        foreach (var key in PlayerPrefs.GetString(AllKeysSettingKey, string.Empty).Split('\n'))
        {
            PlayerPrefs.DeleteKey(SettingKeyPrefix + key);
        }
        PlayerPrefs.DeleteKey(AllKeysSettingKey);
        PlayerPrefs.Save();
    }
}
