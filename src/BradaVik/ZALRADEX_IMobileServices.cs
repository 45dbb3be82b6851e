/*
 * Holds the result type every service callback receives, the signed-in user record, and a social
 * implementation that reports no Facebook connection. ISocialDefault answers each call at once, on
 * the calling thread, with false, null or an empty list.
 */
namespace BradaVik
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;

    /// <summary>
    /// Holds either a success with ResponseData or a failure with Error; check Status, since the
    /// exception-only constructor leaves HttpStatusCode at 0, the same value a success carries.
    /// </summary>
    public class AzureResponse<T>
    {

        public AzureResponse(AzureResponseStatus status, int httpStatusCode, T responseData)
        {
            this.Status = status;
            this.ResponseData = responseData;
            this.HttpStatusCode = httpStatusCode;
        }

        /// <summary>
        /// Status becomes Failure, while HttpStatusCode and AdditionalErrorMessage keep their
        /// defaults.
        /// </summary>
        public AzureResponse(Exception e)
        {
            this.Error = e;
            this.Status = AzureResponseStatus.Failure;
        }

        public AzureResponse(Exception e, int httpStatusCode)
        {
            this.Error = e;
            this.Status = AzureResponseStatus.Failure;
            this.HttpStatusCode = httpStatusCode;
        }

        public AzureResponseStatus Status { get; private set; }

        public Exception Error { get; private set; }

        /// <summary>
        /// The internal setter lets code in this assembly fill in the data after construction.
        /// </summary>
        public T ResponseData { get; internal set; }

        /// <summary>
        /// Http protocol status code
        /// </summary>
        public int HttpStatusCode { get; private set; }

        /// <summary>
        /// An extra additional message might be useful to print the detailed information
        /// such as GamerTag already exists.
        /// 
        /// Name:  AdditionalErrorMessage
        /// Type:  string
        /// </summary>
        public string AdditionalErrorMessage { get; set; }
    }

    public class MobileServiceUser
    {
        public MobileServiceUser(string userId)
        {
            this.UserId = userId;
        }

        public string MobileServiceAuthenticationToken { get; set; }
        public string UserId { get; set; }
    }

    /// <summary>
    /// Utility uses this as the default Social, so Facebook calls work without a platform
    /// implementation but never connect.
    /// </summary>
    public class ISocialDefault : ISocial
    {
        #region Properties

        public string FacebookAppId { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is facebook connected.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is facebook connected; otherwise, <c>false</c>.
        /// </value>
        public bool IsFacebookConnected
        {
            get
            {
                return false; 
            }
        }

        public string FacebookToken
        {
            // Non-empty even though IsFacebookConnected is false, so having a token does not mean
            // a sign-in happened.
            get { return "FAKE_TOKEN from Default ISocial implementation."; }
        }

        #endregion

        #region Methods

        public void FacebookLogin(string appId, string permissions, Action<bool> completedCallback)
        {
            // Every callback here is invoked synchronously before the method returns, so none may
            // be null.
            completedCallback.Invoke(false);
        }

        public void FacebookRequestAdditioalPermission(string permissions, Action<bool> completedCallback)
        {
            completedCallback.Invoke(false);
        }

        public void FacebookLogout(Action<bool> completedCallback)
        {
            completedCallback.Invoke(false);
        }

        public void FacebookPostScore(string score, Action<bool> completedCallback)
        {
            completedCallback.Invoke(false);
        }

        public void FacebookGetMyScore(Action<object> completedCallback)
        {
            // Passes a boxed false, where the other score and feed calls pass null.
            completedCallback.Invoke(false);
        }

        public void FacebookGetFriendsScore(Action<object> completedCallback)
        {
            completedCallback.Invoke(null);
        }

        public void PostFacebookFeed(string name, string caption, string description, string link, string pictureUrl, Action<object> completedCallback)
        {
            completedCallback.Invoke(null);
        }

        public void PostFacebookFeed(string name, string caption, string description, string link, string pictureName, string pictureFileName, byte[] pictureData, Action<object> completedCallback)
        {
            completedCallback.Invoke(null);
        }

        public void GetFacebookPermissions(Action<IList<string>> completedCallback)
        {
            // Returns a new empty list on each call, so callers may modify it.
            completedCallback.Invoke(new List<string>());
        }

        #endregion
    }

}
