namespace BradaVik
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// What the host platform offers the game (mail, web, settings, music, NFC). The host platform sets
    /// Utility.PlatformHelper; while it is null the callers fall back to doing nothing.
    /// </summary>
    public interface IPlatformHelper
    {
        bool SendMail(string subject, string recipients, string body);
        bool LaunchWeb(string url);
        bool Vibrate(float duration);
        bool WriteSettings(Dictionary<string, object> values);
        Dictionary<string, object> ReadSettings(List<string> keys);
        bool IsSystemBackgroundMusicPlaying { get; }
        void PauseSystemBackgroundMusic();
        bool IsNFCSupported();
        void StopSendingMessage();
        void StopReceivingMessage();
        bool SendMessageViaNFC(string messageType, string content, float timeout, Action<NFCComminicationResult, object> completedCallback);
    }

    public enum NFCComminicationResult
    {
        Success,
        ErrorConnectionInUse,
        ErrorTimeout,
        ErrorNotSupported
    }

    /// <summary>
    /// Reviews the app in the platform's store; the host platform sets Utility.AppReviewer.
    /// </summary>
    public interface IAppReviewer
    {
        bool IsAppReviewed { get; }
        bool ReviewApp(string appGuid, bool skipIfReviewed);
    }

    /// <summary>
    /// The social network the game posts to. ISocialDefault is the one used when nothing else is set.
    /// </summary>
    public interface ISocial
    {
        bool IsFacebookConnected { get; }
        void FacebookLogin(string appId, string permissions, Action<bool> completedCallback);
        void FacebookLogout(Action<bool> completedCallback);
        void FacebookGetFriendsScore(Action<object> completedCallback);
        void PostFacebookFeed(string name, string caption, string description, string link, string pictureName, string pictureFileName, byte[] pictureData, Action<object> completedCallback);
    }

    public enum AzureResponseStatus
    {
        Success,
        Failure
    }

    public enum AuthenticationProvider
    {
        MicrosoftAccount,
        Google,
        Twitter,
        Facebook
    }

    /// <summary>
    /// The calls the game makes on the mobile service (tables, blobs and custom APIs).
    /// </summary>
    public interface IAzureMobileServices
    {
        void Insert<T>(T item, Action<AzureResponse<T>> callback) where T : class;
        void InsertOrUpdate<T>(T item, Action<AzureResponse<T>> callback) where T : class;
        void AddBlob(string sasQueryString, string containerName, string resourceName, string blobUrl, byte[] blobData, Action<AzureResponse<bool>> callback);
        void GetDeviceRegisteredUsers<T>(string deviceId, Action<AzureResponse<List<T>>> callback) where T : class;
        void CustomAPI<T>(string apiName, Dictionary<string, string> apiParams, Action<AzureResponse<T>> callback) where T : class;
    }
}
