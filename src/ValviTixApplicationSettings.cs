using UnityEngine;
using System;

public class ValviTixApplicationSettings : ScriptableObject {
    private const string settingsAssetName = "ValviTixApplicationSettings";
    private const string settingsPath = "ValviTix/Resources";
    private const string settingsAssetExtension = ".asset";
    private static ValviTixApplicationSettings instance;
    [SerializeField]
    private string name = "ValviTixAppName";
    [SerializeField]
    private string version = "1.0";
    [SerializeField]
    private string valviTixAppId = string.Empty;
    [SerializeField]
    private string puzzleBankAppId = string.Empty;
    [SerializeField]
    private string windowsPhoneAppId = string.Empty;
    [SerializeField]
    private string windowsPhoneBetaAppId = string.Empty;
    [SerializeField]
    private string windowsStoreAppId = string.Empty;
    [SerializeField]
    private string amazonFireAppId = string.Empty;
    [SerializeField]
    private string googlePlayAppId = string.Empty;
    [SerializeField]
    private string blackBerryAppId = string.Empty;
    [SerializeField]
    private string nokiaXAppId = string.Empty;
    [SerializeField]
    private string appleStoreAppId = string.Empty;
    [SerializeField]
    private string facebookAppId = string.Empty;
    [SerializeField]
    private string facebookAppPermissions = string.Empty;
    [SerializeField]
    private string supportEmail = string.Empty;
    [SerializeField]
    private string facebookPageUrl = string.Empty;
    [SerializeField]
    private string unityAdsGameId = string.Empty;
    [SerializeField]
    private string unityAnalyticsAppId = string.Empty;
    [SerializeField]
    private string nstllAppId = string.Empty;

    private static ValviTixApplicationSettings Instance {
        get {
            if (instance == null) {
                instance = Resources.Load(settingsAssetName) as ValviTixApplicationSettings;
                if (instance == null) {
                    Debug.LogWarning("ValviTixApplicationSettingsasset doesn't exists.");
                    instance = ScriptableObject.CreateInstance<ValviTixApplicationSettings>();
                }
            }
            return instance;
        }
    }

    public static ValviTixApplicationSettings SharedInstance {
        get { return Instance; }
    }

    public string Name {
        get { return name; }
        set {
            if (name != value) {
                name = value;
                DirtyEditor();
            }
        }
    }

    public string Version {
        get { return version; }
        set {
            if (version != value) {
                version = value;
                DirtyEditor();
            }
        }
    }

    public string ValviTixAppId {
        get { return valviTixAppId; }
        set {
            if (valviTixAppId != value) {
                valviTixAppId = value;
                DirtyEditor();
            }
        }
    }

    public string PuzzleBankAppId {
        get { return puzzleBankAppId; }
        set {
            if (puzzleBankAppId != value) {
                puzzleBankAppId = value;
                DirtyEditor();
            }
        }
    }

    public string WindowsPhoneAppId {
        get { return windowsPhoneAppId; }
        set {
            if (windowsPhoneAppId != value) {
                windowsPhoneAppId = value;
                DirtyEditor();
            }
        }
    }

    public string WindowsPhoneBetaAppId {
        get { return windowsPhoneBetaAppId; }
        set {
            if (windowsPhoneBetaAppId != value) {
                windowsPhoneBetaAppId = value;
                DirtyEditor();
            }
        }
    }

    public string WindowsStoreAppId {
        get { return windowsStoreAppId; }
        set {
            if (windowsStoreAppId != value) {
                windowsStoreAppId = value;
                DirtyEditor();
            }
        }
    }

    public string AmazonFireAppId {
        get { return amazonFireAppId; }
        set {
            if (amazonFireAppId != value) {
                amazonFireAppId = value;
                DirtyEditor();
            }
        }
    }

    public string GooglePlayAppId {
        get { return googlePlayAppId; }
        set {
            if (googlePlayAppId != value) {
                googlePlayAppId = value;
                DirtyEditor();
            }
        }
    }

    public string BlackBerryAppId {
        get { return blackBerryAppId; }
        set {
            if (blackBerryAppId != value) {
                blackBerryAppId = value;
                DirtyEditor();
            }
        }
    }

    public string NokiaXAppId {
        get { return nokiaXAppId; }
        set {
            if (nokiaXAppId != value) {
                nokiaXAppId = value;
                DirtyEditor();
            }
        }
    }

    public string AppleStoreAppId {
        get { return appleStoreAppId; }
        set {
            if (appleStoreAppId != value) {
                appleStoreAppId = value;
                DirtyEditor();
            }
        }
    }

    public string FacebookAppId {
        get { return facebookAppId; }
        set {
            if (facebookAppId != value) {
                facebookAppId = value;
                DirtyEditor();
            }
        }
    }

    public string FacebookAppPermissions {
        get { return facebookAppPermissions;}
        set {
            if (facebookAppPermissions != value) {
                facebookAppPermissions = value;
                DirtyEditor();
            }
        }
    }

    public string UnityAdsGameId {
        get { return unityAdsGameId; } 
        set {
            if (unityAdsGameId != value) {
                unityAdsGameId = value;
                DirtyEditor();
            }
        }
    }

    public string UnityAnalyticsAppId {
        get { return unityAnalyticsAppId; }
        set {
            if (unityAnalyticsAppId != value) {
                unityAnalyticsAppId = value;
                DirtyEditor();
            }
        }
    }

    public string SupportEmail {
        get { return supportEmail; }
        set {
            if (supportEmail != value) {
                supportEmail = value;
                DirtyEditor();
            }
        }
    }

    public string FacebookPageUrl {
        get { return facebookPageUrl; }
        set {
            if (facebookPageUrl != value) {
                facebookPageUrl = value;
                DirtyEditor();
            }
        }
    }

    public string NSTLLAppId {
        get { return nstllAppId; }
        set {
            if (nstllAppId != value) {
                nstllAppId = value;
                DirtyEditor();
            }
        }
    }

    private static void DirtyEditor () {
#if UNITY_EDITOR
        UnityEditor.EditorUtility.SetDirty(Instance);
        UnityEditor.AssetDatabase.SaveAssets();
        UnityEditor.AssetDatabase.Refresh();
#endif
    }
}
