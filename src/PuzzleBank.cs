/*
 * Connects a Unity scene singleton to a remote puzzle-content service and to the app's shared live
 * tile. On start it finds a PuzzleBankSettings object, either in the scene or instantiated from
 * Resources, and passes its credentials to Init. Init stores them in static fields that every
 * request reads. Each public request method starts a coroutine that builds a fresh
 * AzureMobileServices client from ServiceEndPoint and ApplicationSecret, issues a single call, and
 * maps the reply's HttpStatusCode to a ServiceResponseStatus for the caller's callback, so
 * outcomes arrive only through callbacks. The user role is kept in PlayerPrefs. The static tile
 * helpers build tile content from values read through Utility.ReadSettings and hand it to
 * LiveTileManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using BradaVik;
using ValviTix.Services;
using System.IO.IsolatedStorage;

/// <summary>
/// One instance is expected per scene. FindInstance locates it or creates it from a prefab, and the
/// static tile update reaches it through SharedInstance so that it can run a coroutine.
/// </summary>
public class PuzzleBank : ZALRADEXSingleton<PuzzleBank>
{
    /// <summary>
    /// Base address given to every AzureMobileServices client created below. Because this is a
    /// public instance field, Unity serializes it on the scene object, and a value set there
    /// replaces this initializer.
    /// </summary>
    public string ServiceEndPoint = "https://puzzlecontent.example/";
    
    /// <summary>
    /// Both stay empty until Init runs. Each request reads them when its coroutine body runs, so a
    /// request made before Init uses empty values. FindInstance only shows a message about this and
    /// does not stop the call.
    /// </summary>
    public static string ApplicationSecret = string.Empty;
    public static string ApplicationId = string.Empty;

    public const string ThumbnailBlobStorageContainerName = "PuzzleBankThumbnail";

    /// <summary>
    /// Id of the single tile shared by the whole app. Init records it under LiveTileIdSettingKey,
    /// and the create, update, remove and existence helpers at the end of the class all pass this
    /// same id to LiveTileManager.
    /// </summary>
    public const string CommonLiveTileId = "commonlivetile";
    public const string LiveTileIdSettingKey = "puzzlebanktileid";
    /// <summary>
    /// The unseen count and the comma-separated image list are read back by both tile builders
    /// below, and the launch date key is written by Init on every start.
    /// </summary>
    public const string UnseenOnlineLevelCountSettingKey = "UnseenNewOnlineLevelsCount";
    public const string LiveTileImagesSettingKey = "LiveTileImagesList";
    public const string LastGameLaunchDateSettingKey = "LastGameLaunchDate";
    public const string LastShowToastDateSettingKey = "LastShowToastDate";

    private WebServiceProxy _webProxy;

    /// <summary>
    /// Set to true at the end of OnStartOverride even when no settings were found, so it means
    /// start-up has run, not that credentials were loaded.
    /// </summary>
    public bool IsReady
    {
        get;
        private set;
    }

    /// <summary>
    /// Overwritten on every read of CurrentUserRole. The getter never uses this initializer, so
    /// when PlayerPrefs holds nothing the role is whichever enum member has the value 0.
    /// </summary>
    private static ValviTix.Services.PuzzleBankUserRoles _currentUserRole = ValviTix.Services.PuzzleBankUserRoles.Guest;

    public static ValviTix.Services.PuzzleBankUserRoles CurrentUserRole
    {
        get
        {
            // Reads PlayerPrefs on every access rather than trusting the cached field, so a role
            // written by the setter is seen at once by any later read.
            _currentUserRole = (ValviTix.Services.PuzzleBankUserRoles)PlayerPrefs.GetInt("PuzzleBankUserRole", 0);
            return _currentUserRole;
        }

        set
        {
            // Compares against the getter, which reads PlayerPrefs again, so the write and the
            // Save call happen only when the stored role actually changes.
            if (CurrentUserRole != value)
            {
                PlayerPrefs.SetInt("PuzzleBankUserRole", (int)value);
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// Settings are resolved in two steps: an object already in the scene wins, and otherwise the
    /// prefab named PuzzleBankSettings is instantiated from Resources, which adds a new object to
    /// the scene.
    /// </summary>
    protected override void OnStartOverride()
    {
        base.OnStartOverride();

        PuzzleBankSettings settings = GameObject.FindObjectOfType<PuzzleBankSettings>();
        if (settings == null) //couldn't find PuzzleBankSettings in scene, let's try to load from Resources
        {
            UnityEngine.Object prefab = Resources.Load("PuzzleBankSettings");
            if (prefab == null) //couldn't find "PuzzleBankSettings" in Resources folder.
            {
                Debug.LogError("PuzzleBank: Couldn't find PuzzleBankSettings in Resources folder.");
            }
            else
            {
                GameObject settingsObject = Instantiate(prefab) as GameObject;
                // If the instantiated prefab has no PuzzleBankSettings component, settings stays
                // null and the error branch below logs it instead of calling Init.
                settings = settingsObject.GetComponent<PuzzleBankSettings>();
            }
        }

        if (settings != null)
        {
            // Runs on every start, so the stored launch date is refreshed each time the scene
            // object starts.
            Init(settings.ApplicationId, settings.ApplicationSecret);
        }
        else
        {
            Debug.LogError("PuzzleBank: Cannot find PuzzleBank settings info.");
        }

        IsReady = true;
    }

    /// <summary>
    /// Lets a value typed into testNFCReceivedLevelData in the Inspector act like received NFC
    /// data. The value is copied to the static field and then cleared, so each entry is delivered
    /// once rather than on every frame.
    /// </summary>
    protected override void OnUpdateOverride()
    {
        base.OnUpdateOverride();

        if (!string.IsNullOrEmpty(testNFCReceivedLevelData))
        {
            NFCReceivedLevelData = testNFCReceivedLevelData;
            testNFCReceivedLevelData = string.Empty;
        }
    }
    
    /// <summary>
    /// Sets the static credentials and then writes three settings in one batch: the app id, the
    /// common tile id, and the current UTC time as the last launch date. Each later request and
    /// tile helper relies on these values.
    /// </summary>
    public static void Init(string applicationId, string applicationSecret)
    {
        ApplicationId = applicationId;
        ApplicationSecret = applicationSecret;
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["puzzlebankappid"] = applicationId;
        data[LiveTileIdSettingKey] = CommonLiveTileId;
        data[LastGameLaunchDateSettingKey] = System.DateTime.UtcNow;
        Utility.WriteSettings(data);
    }

    /// <summary>
    /// Returns the existing scene instance, or instantiates the Resources prefab named PuzzleBank
    /// when none exists. Missing credentials only raise a message box, and the instance is returned
    /// either way. Because of the else-if, only the first empty value, the id before the secret, is
    /// reported.
    /// </summary>
    public static PuzzleBank FindInstance()
    {
        PuzzleBank puzzleBankObj = FindObjectOfType(typeof(PuzzleBank)) as PuzzleBank;
        if(puzzleBankObj == null)
        {
            GameObject obj = (Instantiate(Resources.Load("PuzzleBank")) as GameObject);
            puzzleBankObj = obj.GetComponent<PuzzleBank>();
        }

        if(string.IsNullOrEmpty(ApplicationId))
        {
            MessageBoxManager.ShowMessageBox("Error", "PuzzleBank.ApplicationId is undefined.", "Call PuzzleBank.Init to set it first.", string.Empty, ZALRADEXMessageBoxButtons.Ok);
        }
        else if(string.IsNullOrEmpty(ApplicationSecret))
        {
            MessageBoxManager.ShowMessageBox("Error", "PuzzleBank.ApplicationSecret is undefined.", "Call PuzzleBank.Init to set it first.", string.Empty, ZALRADEXMessageBoxButtons.Ok);
        }

        return puzzleBankObj;
    }

    private string GetBaseUrl()
    {
        return ServiceEndPoint;
    }
    
    private Dictionary<string, string> GetDefaultHeadersForInsert()
    {
        return new Dictionary<string, string>() { { "Accept", "application/json" }, { "Content-Type", "application/json" }, { "X-ZUMO-APPLICATION", ApplicationSecret } };
    }

    public ServiceResponse<PuzzleApp> foo()
    {
        return default(ServiceResponse<PuzzleApp>);
    }

    /// <summary>
    /// Returns at once. The result reaches the caller only through callback, which is invoked from
    /// the client's reply handler.
    /// </summary>
    public void CreateApp(string adminToken, string appName, Action<ServiceResponse<PuzzleApp>> callback)
    {
        StartCoroutine(CreateAppCoRo(adminToken, appName, callback));
    }
    
    private IEnumerator CreateAppCoRo(string adminToken, string appName, Action<ServiceResponse<PuzzleApp>> callback)
    {
        AzureMobileServices azure = new AzureMobileServices(ServiceEndPoint, ApplicationSecret);
        // The Id is left null so that the insert carries none. In every branch the callback
        // receives this local object, not the data in the server's reply.
        PuzzleApp puzzleApp = new PuzzleApp() { Id = null, Name = appName };
        azure.Insert<PuzzleApp>(puzzleApp,
            (azureResponse) =>
            {
                switch (azureResponse.HttpStatusCode)
                {
                    // Success is recognised only as code 0 from the client. Any code other than 0
                    // or 409 becomes ErrorUnknown.
                    case 0: //success
                        callback(new ServiceResponse<PuzzleApp>(ServiceResponseStatus.Success, puzzleApp));
                        break;
                    case 409: //Conflict = dup title
                        callback(new ServiceResponse<PuzzleApp>(ServiceResponseStatus.ErrorDuplicate, puzzleApp));
                        break;
                    default: //unknown error
                        callback(new ServiceResponse<PuzzleApp>(ServiceResponseStatus.ErrorUnknown, puzzleApp));
                        break;
                }
            });
        // This ends the coroutine after one frame. It does not wait for the reply, which is
        // handled later in the lambda above whenever the client calls it.
        yield return null;
    }

    /// <summary>
    /// The callback fires exactly once per call: either straight after the insert, or after the
    /// thumbnail upload when a thumbnail is supplied.
    /// </summary>
    public void AddPuzzle(PuzzleData puzzleData, byte[] thumbnailData, Action<ServiceResponse<PuzzleData>> callback)
    {
        StartCoroutine(AddPuzzleCoRo(puzzleData, thumbnailData, callback));
    }
    
    private IEnumerator AddPuzzleCoRo(PuzzleData puzzleData, byte[] thumbnailData, Action<ServiceResponse<PuzzleData>> callback)
    {
        AzureMobileServices azure = new AzureMobileServices(ServiceEndPoint, ApplicationSecret);
        azure.Insert<PuzzleData>(puzzleData,
            (azureResponse) =>
            {
                switch (azureResponse.HttpStatusCode)
                {
                    case 0: //success
                        // A null or zero-length thumbnail skips the upload, so the insert result
                        // is final. For example, passing new byte[0] behaves the same as passing
                        // null.
                        if ((thumbnailData != null) && (thumbnailData.Length > 0))
                        {
                            // Passes on the server-returned record, not the caller's object,
                            // because the upload is directed by that record's sasquerystring,
                            // containername, resourcename and imageuri fields.
                            UploadPuzzleThumbnail(azureResponse.ResponseData, thumbnailData, callback);
                        }
                        else
                        {
                            callback(new ServiceResponse<PuzzleData>(ServiceResponseStatus.Success, azureResponse.ResponseData));
                        }
                        break;
                    case 409: //Conflict = dup id
                        // Error branches return the caller's original puzzleData, because no
                        // server record exists to hand back.
                        callback(new ServiceResponse<PuzzleData>(ServiceResponseStatus.ErrorDuplicate, puzzleData));
                        break;
                    default: //unknown error
                        callback(new ServiceResponse<PuzzleData>(ServiceResponseStatus.ErrorUnknown, puzzleData));
                        break;
                }
            });
        yield return null;
    }

    /// <summary>
    /// Second step of AddPuzzle. It writes the thumbnail bytes to blob storage at the location
    /// carried by the inserted record and reports the puzzle it was given whatever the outcome.
    /// </summary>
    private void UploadPuzzleThumbnail(PuzzleData puzzleData, byte[] thumbnailData, Action<ServiceResponse<PuzzleData>> callback)
    {
        AzureMobileServices azure = new AzureMobileServices(ServiceEndPoint, ApplicationSecret);
        // A failed upload reaches the caller as ErrorUnknown, with the puzzle it passed in.
        azure.AddBlob(puzzleData.sasquerystring, puzzleData.containername, puzzleData.resourcename, puzzleData.imageuri, thumbnailData, 
            (result) => {
                callback(new ServiceResponse<PuzzleData>(result.Status == AzureResponseStatus.Success ? ServiceResponseStatus.Success : ServiceResponseStatus.ErrorUnknown, puzzleData));
            });
    }

    public void AddPlayer(ZALRADEXPlayer newPlayer, Action<ServiceResponse<ZALRADEXPlayer>> callback)
    {
        // A null Id marks a new player and uses a table insert. Any non-null Id, even an empty
        // string, goes through the update API instead.
        if (newPlayer.Id == null)
        {
            StartCoroutine(AddPlayerCoRo(newPlayer, callback));
        }
        else
        {
            StartCoroutine(UpdatePlayerCoRo(newPlayer, callback));
        }
    }

    private IEnumerator AddPlayerCoRo(ZALRADEXPlayer newPlayer, Action<ServiceResponse<ZALRADEXPlayer>> callback)
    {
        AzureMobileServices azure = new AzureMobileServices(ServiceEndPoint, ApplicationSecret);
       azure.Insert<ZALRADEXPlayer>(newPlayer,
            (azureResponse) =>
            {
                switch (azureResponse.HttpStatusCode)
                {
                    case 0: //success
                        // Only success passes on the server's reply data. Every error branch hands
                        // back the caller's own newPlayer object.
                        callback(new ServiceResponse<ZALRADEXPlayer>(ServiceResponseStatus.Success, azureResponse.ResponseData));
                        break;
                    case 409: //Conflict = dup gamertag
                        callback(new ServiceResponse<ZALRADEXPlayer>(ServiceResponseStatus.ErrorDuplicate, newPlayer));
                        break;
                    case 401: //Not authorized = incorrect secret code
                        callback(new ServiceResponse<ZALRADEXPlayer>(ServiceResponseStatus.ErrorUnauthorize, newPlayer));
                        break;
                    case 400: //Bad request
                        callback(new ServiceResponse<ZALRADEXPlayer>(ServiceResponseStatus.ErrorBadRequest, newPlayer));
                        break;
                    default: //unknown error
                        callback(new ServiceResponse<ZALRADEXPlayer>(ServiceResponseStatus.ErrorUnknown, newPlayer));
                        break;
                }
            });
        yield return null;
    }

    private IEnumerator UpdatePlayerCoRo(ZALRADEXPlayer newPlayer, Action<ServiceResponse<ZALRADEXPlayer>> callback)
    {
        AzureMobileServices azure = new AzureMobileServices(ServiceEndPoint, ApplicationSecret);
        Dictionary<string, string> apiParams = new Dictionary<string, string>();
        apiParams.Add("id", newPlayer.Id);
        apiParams.Add("gamertag", newPlayer.gamertag);
        apiParams.Add("password", newPlayer.Password);
        // secretcode is sent only when it is set. The id, gamertag and password keys are always
        // added, even when their values are null.
        if (newPlayer.secretcode != null)
        {
            apiParams.Add("secretcode", newPlayer.secretcode);
        }

        azure.CustomAPI<ZALRADEXPlayer>("updategamertagandpassword", apiParams,
            (azureResponse) =>
            {
                switch (azureResponse.HttpStatusCode)
                {
                    case 0: //success
                        // Success returns the caller's object without reading the reply data, so
                        // the callback sees exactly what was sent.
                        callback(new ServiceResponse<ZALRADEXPlayer>(ServiceResponseStatus.Success, newPlayer));
                        break;
                    case 409: //Conflict = dup gamertag
                        callback(new ServiceResponse<ZALRADEXPlayer>(ServiceResponseStatus.ErrorDuplicate, newPlayer));
                        break;
                    case 401: //Not authorized = incorrect secret code
                        callback(new ServiceResponse<ZALRADEXPlayer>(ServiceResponseStatus.ErrorUnauthorize, newPlayer));
                        break;
                    case 400: //Bad request
                        // Here a 400 maps to ErrorBadData, while AddPlayerCoRo maps it to
                        // ErrorBadRequest. AddPlayer can take either path, so its callers see
                        // different statuses for a bad request depending on whether the player had
                        // an Id.
                        callback(new ServiceResponse<ZALRADEXPlayer>(ServiceResponseStatus.ErrorBadData, newPlayer));
                        break;
                    default: //unknown error
                        callback(new ServiceResponse<ZALRADEXPlayer>(ServiceResponseStatus.ErrorUnknown, newPlayer));
                        break;
                }
            });
        yield return null;
    }

    /// <summary>
    /// Always returns true. The bool reflects nothing about the request, whose outcome comes only
    /// through callback.
    /// </summary>
    public bool UpdatePlayerLastActive(ZALRADEXPlayer player, Action<ServiceResponse<PlayerDevice>> callback)
    {
        StartCoroutine(UpdatePlayerLastActiveCoRo(player, callback));
        return true;
    }

    private IEnumerator UpdatePlayerLastActiveCoRo(ZALRADEXPlayer player, Action<ServiceResponse<PlayerDevice>> callback)
    {
        // The record ties the player's Id to this device's unique identifier and model, and the
        // check-in time is taken in UTC when the coroutine body runs.
        string devId = SystemInfo.deviceUniqueIdentifier;
        PlayerDevice playerDevice = new PlayerDevice()
        {
            playerid = player.Id,
            deviceid = devId,
            deviceType = SystemInfo.deviceType.ToString(),
            deviceModel = SystemInfo.deviceModel,
            gamertag = player.gamertag,
            lastcheckindate = DateTime.UtcNow
        };

        AzureMobileServices azure = new AzureMobileServices(ServiceEndPoint, ApplicationSecret);
        azure.InsertOrUpdate<PlayerDevice>(playerDevice,
            (azureResponse) =>
            {
                switch (azureResponse.HttpStatusCode)
                {
                    case 0: //success
                        // The callback receives this locally built record in every branch, never
                        // reply data.
                        callback(new ServiceResponse<PlayerDevice>(ServiceResponseStatus.Success, playerDevice));
                        break;
                    case 409: //Conflict = dup id
                        callback(new ServiceResponse<PlayerDevice>(ServiceResponseStatus.ErrorDuplicate, playerDevice));
                        break;
                    case 401: //Not authorized
                        callback(new ServiceResponse<PlayerDevice>(ServiceResponseStatus.ErrorUnauthorize, playerDevice));
                        break;
                    case 400: //Bad request
                        callback(new ServiceResponse<PlayerDevice>(ServiceResponseStatus.ErrorBadRequest, playerDevice));
                        break;
                    default: //unknown error
                        callback(new ServiceResponse<PlayerDevice>(ServiceResponseStatus.ErrorUnknown, playerDevice));
                        break;
                }
            });
        yield return null;
    }

    /// <summary>
    /// Always returns true, and the outcome arrives through callback.
    /// </summary>
    public bool RemoveDevices(Action<ServiceResponse<SimpleBoolResult>> callback)
    {
        StartCoroutine(RemoveDevicesCoro(callback));
        return true;
    }

    private IEnumerator RemoveDevicesCoro(Action<ServiceResponse<SimpleBoolResult>> callback)
    {
        AzureMobileServices azure = new AzureMobileServices(ServiceEndPoint, ApplicationSecret);
        // Only this device's unique identifier is sent. Which records the RemoveDevices API
        // removes is decided on the server.
        string devId = SystemInfo.deviceUniqueIdentifier;
        Dictionary<string, string> apiParams = new Dictionary<string, string>();
        apiParams.Add("deviceid", devId);
        azure.CustomAPI<SimpleBoolResult>("RemoveDevices", apiParams,
             (azureResponse) =>
             {
                 // Reply data is read before the switch and passed on in every branch, so error
                 // responses still carry whatever the client parsed.
                 SimpleBoolResult responseData = azureResponse.ResponseData;
                 switch (azureResponse.HttpStatusCode)
                 {
                     case 0: //success
                         callback(new ServiceResponse<SimpleBoolResult>(ServiceResponseStatus.Success, responseData));
                         break;
                     case 409: //Conflict = duplicate
                         callback(new ServiceResponse<SimpleBoolResult>(ServiceResponseStatus.ErrorDuplicate, responseData));
                         break;
                     case 401: //Not authorized
                         callback(new ServiceResponse<SimpleBoolResult>(ServiceResponseStatus.ErrorUnauthorize, responseData));
                         break;
                     case 400: //Bad request
                         callback(new ServiceResponse<SimpleBoolResult>(ServiceResponseStatus.ErrorBadRequest, responseData));
                         break;
                     default: //unknown error
                         callback(new ServiceResponse<SimpleBoolResult>(ServiceResponseStatus.ErrorUnknown, responseData));
                         break;
                 }
             });
        yield return null;
    }

    public void IncrementDownloadCount(PuzzleData puzzleData, string playerId, Action<ServiceResponse<IncrementDownloadCountResult>> callback)
    {
        StartCoroutine(IncrementDownloadCountCoRo(puzzleData, playerId, callback));
    }

    /// <summary>
    /// Unity runs a coroutine body up to its first yield inside StartCoroutine. A null puzzleData
    /// therefore throws during the IncrementDownloadCount call itself, before anything is sent.
    /// </summary>
    private IEnumerator IncrementDownloadCountCoRo(PuzzleData puzzleData, string playerId, Action<ServiceResponse<IncrementDownloadCountResult>> callback)
    {
        AzureMobileServices azure = new AzureMobileServices(ServiceEndPoint, ApplicationSecret);
        Dictionary<string, string> apiParams = new Dictionary<string, string>();
        apiParams.Add("puzzleid", puzzleData.Id);
        apiParams.Add("playerid", playerId);
        azure.CustomAPI<IncrementDownloadCountResult>("incrementdownloadcount", apiParams,
            (azureResponse) =>
            {
                IncrementDownloadCountResult responseData = azureResponse.ResponseData;
                switch (azureResponse.HttpStatusCode)
                {
                    case 0: //success
                        callback(new ServiceResponse<IncrementDownloadCountResult>(ServiceResponseStatus.Success, responseData));
                        break;
                    case 409: //Conflict = duplicate
                        callback(new ServiceResponse<IncrementDownloadCountResult>(ServiceResponseStatus.ErrorDuplicate, responseData));
                        break;
                    case 401: //Not authorized
                        callback(new ServiceResponse<IncrementDownloadCountResult>(ServiceResponseStatus.ErrorUnauthorize, responseData));
                        break;
                    case 400: //Bad request
                        callback(new ServiceResponse<IncrementDownloadCountResult>(ServiceResponseStatus.ErrorBadRequest, responseData));
                        break;
                    default: //unknown error
                        callback(new ServiceResponse<IncrementDownloadCountResult>(ServiceResponseStatus.ErrorUnknown, responseData));
                        break;
                }
            });
        yield return null;
    }

    /// <summary>
    /// General passthrough: the caller chooses the API name and parameters, and the reply is
    /// delivered as a string with the same status mapping as the typed calls.
    /// </summary>
    public void CustomAPI(string apiName, Dictionary<string, string> apiParams, Action<ServiceResponse<string>> callback)
    {
        StartCoroutine(CustomAPICoRo(apiName, apiParams, callback));
    }

    private IEnumerator CustomAPICoRo(string apiName, Dictionary<string, string> apiParams, Action<ServiceResponse<string>> callback)
    {
        AzureMobileServices azure = new AzureMobileServices(ServiceEndPoint, ApplicationSecret);
        azure.CustomAPI<string>(apiName, apiParams,
            (azureResponse) =>
            {
                string responseData = azureResponse.ResponseData;
                switch (azureResponse.HttpStatusCode)
                {
                    case 0: //success
                        callback(new ServiceResponse<string>(ServiceResponseStatus.Success, responseData));
                        break;
                    case 409: //Conflict = duplicate
                        callback(new ServiceResponse<string>(ServiceResponseStatus.ErrorDuplicate, responseData));
                        break;
                    case 401: //Not authorized
                        callback(new ServiceResponse<string>(ServiceResponseStatus.ErrorUnauthorize, responseData));
                        break;
                    case 400: //Bad request
                        callback(new ServiceResponse<string>(ServiceResponseStatus.ErrorBadRequest, responseData));
                        break;
                    default: //unknown error
                        callback(new ServiceResponse<string>(ServiceResponseStatus.ErrorUnknown, responseData));
                        break;
                }
            });
        yield return null;
    }

    public void LikePuzzle(PuzzleData puzzleData, string playerId, Action<ServiceResponse<PuzzleLikeResult>> callback)
    {
        StartCoroutine(LikePuzzleCoRo(puzzleData, playerId, callback));
    }

    /// <summary>
    /// Sends the puzzle's Id and the player id. The PuzzleLikeResult in the reply reaches the
    /// callback whatever the status.
    /// </summary>
    private IEnumerator LikePuzzleCoRo(PuzzleData puzzleData, string playerId, Action <ServiceResponse<PuzzleLikeResult>> callback)
    {
        AzureMobileServices azure = new AzureMobileServices(ServiceEndPoint, ApplicationSecret);
        Dictionary<string, string> apiParams = new Dictionary<string, string>();
        apiParams.Add("puzzleid", puzzleData.Id);
        apiParams.Add("playerid", playerId);
        azure.CustomAPI<PuzzleLikeResult>("likepuzzle", apiParams,
            (azureResponse) =>
            {
                PuzzleLikeResult responseData = azureResponse.ResponseData;
                switch (azureResponse.HttpStatusCode)
                {
                    case 0: //success
                        callback(new ServiceResponse<PuzzleLikeResult>(ServiceResponseStatus.Success, responseData));
                        break;
                    case 409: //Conflict = duplicate
                        callback(new ServiceResponse<PuzzleLikeResult>(ServiceResponseStatus.ErrorDuplicate, responseData));
                        break;
                    case 401: //Not authorized
                        callback(new ServiceResponse<PuzzleLikeResult>(ServiceResponseStatus.ErrorUnauthorize, responseData));
                        break;
                    case 400: //Bad request
                        callback(new ServiceResponse<PuzzleLikeResult>(ServiceResponseStatus.ErrorBadRequest, responseData));
                        break;
                    default: //unknown error
                        callback(new ServiceResponse<PuzzleLikeResult>(ServiceResponseStatus.ErrorUnknown, responseData));
                        break;
                }
            });
        yield return null;
    }

    public void RedeemPromoCode(string promoCode, string playerId, Action<ServiceResponse<PromoData>> callback)
    {
        StartCoroutine(RedeemPromoCodeCoro(promoCode, playerId, callback));
    }

    /// <summary>
    /// This call has no 409 case, so a conflict reply reaches the caller as ErrorUnknown, unlike
    /// the other custom API calls.
    /// </summary>
    private IEnumerator RedeemPromoCodeCoro(string promoCode, string playerId, Action<ServiceResponse<PromoData>> callback)
    {
        AzureMobileServices azure = new AzureMobileServices(ServiceEndPoint, ApplicationSecret);
        Dictionary<string, string> apiParams = new Dictionary<string, string>();
        apiParams.Add("promocode", promoCode);
        apiParams.Add("playerid", playerId);
        azure.CustomAPI<PromoData>("redeemcode", apiParams,
            (azureResponse) =>
            {
                PromoData responseData = azureResponse.ResponseData;
                switch (azureResponse.HttpStatusCode)
                {
                    case 0: //success
                        callback(new ServiceResponse<PromoData>(ServiceResponseStatus.Success, responseData));
                        break;
                    case 401: //Not authorized
                        callback(new ServiceResponse<PromoData>(ServiceResponseStatus.ErrorUnauthorize, responseData));
                        break;
                    case 400: //Bad request
                        callback(new ServiceResponse<PromoData>(ServiceResponseStatus.ErrorBadRequest, responseData));
                        break;
                    default: //unknown error
                        callback(new ServiceResponse<PromoData>(ServiceResponseStatus.ErrorUnknown, responseData));
                        break;
                }
            });
        yield return null;
    }

    /// <summary>
    /// Matching is done on the lowercased name, so "Moderator" and "MODERATOR" both store
    /// Moderator. A null role throws when ToLower is called. The method always returns true.
    /// </summary>
    public bool UpdateUserRole(string role)
    {
        switch (role.ToLower())
        {
            // The default label shares the guest section, so any unrecognised name, such as
            // "admin", resets the stored role to Guest instead of leaving the previous role in
            // place.
            default:
            case "guest":
                CurrentUserRole = ValviTix.Services.PuzzleBankUserRoles.Guest;
                break;
            case "registereduser":
                CurrentUserRole = PuzzleBankUserRoles.RegisteredUser;
                break;
            case "moderator":
                CurrentUserRole = PuzzleBankUserRoles.Moderator;
                break;
            case "mvp":
                CurrentUserRole = PuzzleBankUserRoles.MVP;
                break;
            case "poweruser":
                CurrentUserRole = PuzzleBankUserRoles.PowerUser;
                break;
            case "vip":
                CurrentUserRole = PuzzleBankUserRoles.VIP;
                break;
            case "administrator":
                CurrentUserRole = PuzzleBankUserRoles.Administrator;
                break;
        }
        
        return true;
    }

    /// <summary>
    /// Always returns true, and the list arrives through callback.
    /// </summary>
    public bool DownloadMostPopularPuzzles(int count, Action<ServiceResponse<List<PuzzleData>>> callback)
    {
        StartCoroutine(DownloadMostPopularPuzzlesCoRo(count, callback));
        return true;
    }

    private IEnumerator DownloadMostPopularPuzzlesCoRo(int count, Action<ServiceResponse<List<PuzzleData>>> callback)
    {
        // Always starts at position 0 and scopes the list to ApplicationId. Numbers go out as
        // strings, so a count of 25 is sent as "25".
        AzureMobileServices azure = new AzureMobileServices(ServiceEndPoint, ApplicationSecret);
        Dictionary<string, string> apiParams = new Dictionary<string, string>();
        apiParams.Add("start", "0");
        apiParams.Add("count", count.ToString());
        apiParams.Add("appid", ApplicationId);
        azure.CustomAPI<List<PuzzleData>>("mostdownloadpuzzlesv2", apiParams,
              (azureResponse) =>
              {
                  List<PuzzleData> responseData = azureResponse.ResponseData;
                  switch (azureResponse.HttpStatusCode)
                  {
                      case 0: //success
                          callback(new ServiceResponse<List<PuzzleData>>(ServiceResponseStatus.Success, responseData));
                          break;
                      case 409: //Conflict = duplicate
                          callback(new ServiceResponse<List<PuzzleData>>(ServiceResponseStatus.ErrorDuplicate, responseData));
                          break;
                      case 401: //Not authorized
                          callback(new ServiceResponse<List<PuzzleData>>(ServiceResponseStatus.ErrorUnauthorize, responseData));
                          break;
                      case 400: //Bad request
                          callback(new ServiceResponse<List<PuzzleData>>(ServiceResponseStatus.ErrorBadRequest, responseData));
                          break;
                      default: //unknown error
                          callback(new ServiceResponse<List<PuzzleData>>(ServiceResponseStatus.ErrorUnknown, responseData));
                          break;
                  }
              });
        yield return null;
    }

    public bool DownloadPuzzles(string apiName, int start, int count, Action<ServiceResponse<List<PuzzleData>>> callback)
    {
        StartCoroutine(DownloadPuzzlesCoRo(apiName, start, count, callback));
        return true;
    }

    /// <summary>
    /// The caller chooses which list API to call and the paging window. For example, start 20 and
    /// count 10 are sent as "20" and "10" together with the app id.
    /// </summary>
    private IEnumerator DownloadPuzzlesCoRo(string apiName, int start, int count, Action<ServiceResponse<List<PuzzleData>>> callback)
    {
        AzureMobileServices azure = new AzureMobileServices(ServiceEndPoint, ApplicationSecret);
        Dictionary<string, string> apiParams = new Dictionary<string, string>();
        apiParams.Add("start", start.ToString());
        apiParams.Add("count", count.ToString());
        apiParams.Add("appid", ApplicationId);
        azure.CustomAPI<List<PuzzleData>>(apiName, apiParams,
             (azureResponse) =>
             {
                 List<PuzzleData> responseData = azureResponse.ResponseData;
                 switch (azureResponse.HttpStatusCode)
                 {
                     case 0: //success
                         callback(new ServiceResponse<List<PuzzleData>>(ServiceResponseStatus.Success, responseData));
                         break;
                     case 409: //Conflict = duplicate
                         callback(new ServiceResponse<List<PuzzleData>>(ServiceResponseStatus.ErrorDuplicate, responseData));
                         break;
                     case 401: //Not authorized
                         callback(new ServiceResponse<List<PuzzleData>>(ServiceResponseStatus.ErrorUnauthorize, responseData));
                         break;
                     case 400: //Bad request
                         callback(new ServiceResponse<List<PuzzleData>>(ServiceResponseStatus.ErrorBadRequest, responseData));
                         break;
                     default: //unknown error
                         callback(new ServiceResponse<List<PuzzleData>>(ServiceResponseStatus.ErrorUnknown, responseData));
                         break;
                 }
             });
        yield return null;
    }

    public bool GetDeviceRegisteredUsers(Action<ServiceResponse<List<PlayerDevice>>> callback)
    {
        StartCoroutine(GetDeviceRegisteredUsersCoRo(callback));
        return true;
    }

    private IEnumerator GetDeviceRegisteredUsersCoRo(Action<ServiceResponse<List<PlayerDevice>>> callback)
    {
        // Queries by this device's unique identifier, the same value UpdatePlayerLastActiveCoRo
        // writes into the deviceid field of PlayerDevice records.
        string deviceId = SystemInfo.deviceUniqueIdentifier;
        AzureMobileServices azure = new AzureMobileServices(ServiceEndPoint, ApplicationSecret);
        azure.GetDeviceRegisteredUsers<PlayerDevice>(deviceId, (azureResponse) =>
        {
            List<PlayerDevice> responseData = azureResponse.ResponseData;
            switch (azureResponse.HttpStatusCode)
            {
                case 0: //success
                    callback(new ServiceResponse<List<PlayerDevice>>(ServiceResponseStatus.Success, responseData));
                    break;
                case 409: //Conflict = duplicate
                    callback(new ServiceResponse<List<PlayerDevice>>(ServiceResponseStatus.ErrorDuplicate, responseData));
                    break;
                case 401: //Not authorized
                    callback(new ServiceResponse<List<PlayerDevice>>(ServiceResponseStatus.ErrorUnauthorize, responseData));
                    break;
                case 400: //Bad request
                    callback(new ServiceResponse<List<PlayerDevice>>(ServiceResponseStatus.ErrorBadRequest, responseData));
                    break;
                default: //unknown error
                    callback(new ServiceResponse<List<PlayerDevice>>(ServiceResponseStatus.ErrorUnknown, responseData));
                    break;
            }
        });
        yield return null;
    }

    /// <summary>
    /// Only playerId is required. Every other argument has a default, and a null callback means the
    /// reply is dropped.
    /// </summary>
    public bool SubmitScore(string playerId, int gameSession = 0, string boardName = "", int score1 = 0, int score2 = 0, int score3 = 0,
        float latitude = 0, float longitude = 0, int countryCode = 0, Action<ServiceResponse<SimpleBoolResult>> callback = null)
    {
        StartCoroutine(SubmitScoreCoro(playerId, gameSession, boardName, score1, score2, score3, latitude, longitude, countryCode, callback));
        return true;
    }

    private IEnumerator SubmitScoreCoro(string playerId, int gameSession = 0, string boardName = "", int score1 = 0, int score2 = 0, int score3 = 0,
        float latitude = 0, float longitude = 0, int countryCode = 0, Action<ServiceResponse<SimpleBoolResult>> callback = null)
    {
        AzureMobileServices azure = new AzureMobileServices(ServiceEndPoint, ApplicationSecret);
        Dictionary<string, string> apiParams = new Dictionary<string, string>();
        apiParams.Add("appid", ApplicationId);
        apiParams.Add("playerid", playerId);
        apiParams.Add("gamesession", gameSession.ToString());
        apiParams.Add("boardname", boardName);
        // score1 goes out under the key "score", while score2 and score3 keep their numbered keys.
        apiParams.Add("score", score1.ToString());
        apiParams.Add("score2", score2.ToString());
        apiParams.Add("score3", score3.ToString());
        // Sent in the invariant culture, so every locale sends a point as the decimal separator.
        apiParams.Add("latitude", latitude.ToString(System.Globalization.CultureInfo.InvariantCulture));
        apiParams.Add("longitude", longitude.ToString(System.Globalization.CultureInfo.InvariantCulture));
        apiParams.Add("countrycode", countryCode.ToString());
        azure.CustomAPI<SimpleBoolResult>("postgamescore", apiParams,
             (azureResponse) =>
             {
                 // With no callback there is nothing to report, so the reply is ignored before its
                 // data is read.
                 if (callback == null)
                 {
                     return;
                 }
                 SimpleBoolResult responseData = azureResponse.ResponseData;
                 switch (azureResponse.HttpStatusCode)
                 {
                     // Only success is told apart here. Every other code, including 409, 401 and
                     // 400, becomes ErrorUnknown.
                     case 0: //success
                         callback(new ServiceResponse<SimpleBoolResult>(ServiceResponseStatus.Success, responseData));
                         break;
                     default: //unknown error
                         callback(new ServiceResponse<SimpleBoolResult>(ServiceResponseStatus.ErrorUnknown, responseData));
                         break;
                 }
             });
        yield return null;
    }

    public bool GetLeaderboard(int gameSession = 0, string boardName = "", int start = 0, int count = 100, string playerId = null,
        Action<ServiceResponse<List<Leaderboard>>> callback = null)
    {
        StartCoroutine(GetLeaderboardCoro(gameSession, boardName, start, count, playerId, callback));
        return true;
    }

    /// <summary>
    /// count defaults to 100 and start to 0, so a call with no arguments asks for the first 100
    /// entries of the default board in session 0.
    /// </summary>
    private IEnumerator GetLeaderboardCoro(int gameSession = 0, string boardName = "", int start = 0, int count = 100, string playerId = null,
        Action<ServiceResponse<List<Leaderboard>>> callback = null)
    {
        AzureMobileServices azure = new AzureMobileServices(ServiceEndPoint, ApplicationSecret);
        Dictionary<string, string> apiParams = new Dictionary<string, string>();
        apiParams.Add("appid", ApplicationId);
        // playerid is left out entirely when it is null or empty, rather than being sent as a
        // blank value.
        if (!string.IsNullOrEmpty(playerId))
        {
            apiParams.Add("playerid", playerId);
        }
        apiParams.Add("gamesession", gameSession.ToString());
        // boardName is sent as given, so the default empty string goes out as an empty value, not
        // as a missing key.
        apiParams.Add("boardname", boardName);
        apiParams.Add("start", start.ToString());
        apiParams.Add("count", count.ToString());
        azure.CustomAPI<List<Leaderboard>>("getleaderboard", apiParams,
            (azureResponse) =>
            {
                if (callback == null)
                {
                    return;
                }
                List<Leaderboard> responseData = azureResponse.ResponseData;
                switch (azureResponse.HttpStatusCode)
                {
                    case 0: //success
                        callback(new ServiceResponse<List<Leaderboard>>(ServiceResponseStatus.Success, responseData));
                        break;
                    default: //unknown error
                        callback(new ServiceResponse<List<Leaderboard>>(ServiceResponseStatus.ErrorUnknown, responseData));
                        break;
                }
            });
        yield return null;
    }

    /// <summary>
    /// Public instance field shown in the Inspector. OnUpdateOverride copies a non-empty value into
    /// NFCReceivedLevelData and then clears this field.
    /// </summary>
    public string testNFCReceivedLevelData;
    /// <summary>
    /// Static, so received level data can be read without an instance. In this class it is written
    /// only from the test field.
    /// </summary>
    public static string NFCReceivedLevelData;
    public static string NFCReceivedHint;

    /// <summary>
    /// Creates the shared tile. The badge shows the stored unseen online level count. The cycle
    /// images start with the last screenshot, or a bundled large tile image when no path is given,
    /// followed by the stored image list.
    /// </summary>
    public static void ShowCommonLiveTile(string lastPlayLevelScreenShotPath)
    {
        {
            Dictionary<string, object> tileSetting = Utility.ReadSettings(new List<string> { UnseenOnlineLevelCountSettingKey, LiveTileImagesSettingKey });
            int count = 0;
            // The stored count may come back as int or as long. Any other type, or a missing key,
            // leaves the badge at 0.
            if (tileSetting.ContainsKey(UnseenOnlineLevelCountSettingKey))
            {
                object val = tileSetting[UnseenOnlineLevelCountSettingKey];
                if (val is int)
                {
                    count += (int)val;
                }
                else if (val is long)
                {
                    // A long value is narrowed to int before it is added.
                    count += (int)((long)val);
                }
            }
            List<Uri> imageUriLists = new List<Uri>();
            if (!string.IsNullOrEmpty(lastPlayLevelScreenShotPath))
            {
                // Paths that start with "Assets" are forced to be relative. Any other text may
                // parse as either relative or absolute, so a full address stays absolute.
                if (lastPlayLevelScreenShotPath.StartsWith("Assets"))
                {
                    imageUriLists.Add(new Uri(lastPlayLevelScreenShotPath, UriKind.Relative));
                }
                else
                {
                    imageUriLists.Add(new Uri(lastPlayLevelScreenShotPath, UriKind.RelativeOrAbsolute));
                }
            }
            else
            {
                imageUriLists.Add(new Uri("Assets/Tiles/FlipCycleTileLarge.png", UriKind.Relative));
            }

            if (tileSetting.ContainsKey(LiveTileImagesSettingKey))
            {
                string liveTileImages = tileSetting[LiveTileImagesSettingKey] as string;
                if (!string.IsNullOrEmpty(liveTileImages))
                {
                    // The stored list is comma-separated. Empty entries, and any entry equal to
                    // the screenshot path, are skipped so the screenshot appears only once. For
                    // example, the stored value "a.png,,Assets/b.png,shot.png" with screenshot
                    // "shot.png" gives the list shot.png, a.png, Assets/b.png.
                    string[] listOfImages = liveTileImages.Split(new char[] { ',' });
                    for (int i = 0; i < listOfImages.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(listOfImages[i]) && listOfImages[i] != lastPlayLevelScreenShotPath)
                        {
                            if (listOfImages[i].StartsWith("Assets"))
                            {
                                imageUriLists.Add(new Uri(listOfImages[i], UriKind.Relative));
                            }
                            else
                            {
                                imageUriLists.Add(new Uri(listOfImages[i], UriKind.RelativeOrAbsolute));
                            }
                        }
                    }
                }
            }

            CycleTileData tileData = new CycleTileData()
            {
                Count = count,
                SmallBackgroundImage = new Uri("Assets/Tiles/FlipCycleTileSmall.png", UriKind.Relative),
                Title = "Skate Quest",
                CycleImages = imageUriLists,
            };

            // The tile link opens MainPage with the tile id in the query and asks for the PackMenu
            // scene with SceneParams=LaunchedFromTile.
            LiveTileManager.CreateLiveTile(CommonLiveTileId, tileData, new Uri("/MainPage.xaml" + "?tileid=" + CommonLiveTileId + "&RedirectToScene=PackMenu&SceneParams=LaunchedFromTile", UriKind.Relative));
        }
    }

    public static void UpdateCommonLiveTile(Thumbnail thumbnail)
    {
        // A static method has no MonoBehaviour of its own to start a coroutine on, so it uses the
        // shared instance. That instance must exist when this is called.
        PuzzleBank.SharedInstance.StartCoroutine(UpdateCommonLiveTileCoro(thumbnail));
    }

    private static IEnumerator UpdateCommonLiveTileCoro(Thumbnail thumbnail)
    {
        Debug.Log("UpdateCommonLiveTileCoro is no-opt since this is not running on WP8 device.");
        yield return null;
    }

    /// <summary>
    /// Builds the same tile content as ShowCommonLiveTile with two differences. There is no
    /// fallback image when the screenshot path is empty, so the cycle list can be empty or hold
    /// only stored images. The tile link also carries SceneParams=none.
    /// </summary>
    public static void UpdateCommonLiveTile(string lastPlayLevelScreenShotPath)
    {
        {
            Dictionary<string, object> tileSetting = Utility.ReadSettings(new List<string> { UnseenOnlineLevelCountSettingKey, LiveTileImagesSettingKey });
            int count = 0;
            if (tileSetting.ContainsKey(UnseenOnlineLevelCountSettingKey))
            {
                object val = tileSetting[UnseenOnlineLevelCountSettingKey];
                if (val is int)
                {
                    count += (int)val;
                }
                else if (val is long)
                {
                    count += (int)((long)val);
                }
            }
            List<Uri> imageUriLists = new List<Uri>();
            if (!string.IsNullOrEmpty(lastPlayLevelScreenShotPath))
            {
                if (lastPlayLevelScreenShotPath.StartsWith("Assets"))
                {
                    imageUriLists.Add(new Uri(lastPlayLevelScreenShotPath, UriKind.Relative));
                }
                else
                {
                    imageUriLists.Add(new Uri(lastPlayLevelScreenShotPath, UriKind.RelativeOrAbsolute));
                }
            }

            if (tileSetting.ContainsKey(LiveTileImagesSettingKey))
            {
                string liveTileImages = tileSetting[LiveTileImagesSettingKey] as string;
                if (!string.IsNullOrEmpty(liveTileImages))
                {
                    string[] listOfImages = liveTileImages.Split(new char[] { ',' });
                    for (int i = 0; i < listOfImages.Length; i++)
                    {
                        if (!string.IsNullOrEmpty(listOfImages[i]) && listOfImages[i] != lastPlayLevelScreenShotPath)
                        {
                            if (listOfImages[i].StartsWith("Assets"))
                            {
                                imageUriLists.Add(new Uri(listOfImages[i], UriKind.Relative));
                            }
                            else
                            {
                                imageUriLists.Add(new Uri(listOfImages[i], UriKind.RelativeOrAbsolute));
                            }
                        }
                    }
                }
            }

            CycleTileData tileData = new CycleTileData()
            {
                Count = count,
                SmallBackgroundImage = new Uri("Assets/Tiles/FlipCycleTileSmall.png", UriKind.Relative),
                Title = "Skate Quest",
                CycleImages = imageUriLists,
            };

            // Uses UpdateLiveTile where ShowCommonLiveTile uses CreateLiveTile, with the same tile
            // id and content.
            LiveTileManager.UpdateLiveTile(CommonLiveTileId, tileData, new Uri("/MainPage.xaml" + "?tileid=" + CommonLiveTileId + "&RedirectToScene=PackMenu&SceneParams=none", UriKind.Relative));

            // A second update passes an empty tile id and the bare MainPage link with the same
            // content. Any exception it throws is caught here, so the method still returns
            // normally.
            try
            {
                LiveTileManager.UpdateLiveTile(string.Empty, tileData, new Uri("/MainPage.xaml", UriKind.Relative));
            }
            catch (Exception)
            {
            }
            
        }
    }

    /// <summary>
    /// Removes the tile by CommonLiveTileId, the same id that IsCommonLiveTileEnabled checks and
    /// that Init records in settings.
    /// </summary>
    public static void HideCommonLiveTile()
    {
        LiveTileManager.RemoveLiveTile(CommonLiveTileId);
    }

    public static bool IsCommonLiveTileEnabled()
    {
        return LiveTileManager.IsLiveTileExists(CommonLiveTileId);
    }
}
