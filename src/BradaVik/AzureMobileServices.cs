namespace BradaVik
{
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;

    #region Azure Mobile Service Implementation

    // Windows Azure Mobile Service using .NET
    // http://www.windowsazure.com/en-us/develop/mobile/tutorials/new-mobile-client-app-win/
    
    public class AzureMobileServices : IAzureMobileServices
    {
        private object _mobileClient;
        public Action<AzureResponse<object>> OnError;
                
        /// <summary>
        /// Only this constructor sets the blob defaults; the url/token constructor leaves them
        /// null.
        /// </summary>
        public AzureMobileServices()
        {
            this.BlobType = "BlockBlob";
            this.BlobSharedKeyAuthorizationScheme = "SharedKey";
        }

        public AzureMobileServices(string url, string token)
        {
        }

        public string BlobStorageAccount { get; set; }

        public string BlobStorageAccountSecret { get; set; }

        public string BlobType { get; set; }

        public string BlobEndPoint { get; set; }

        public string BlobSharedKeyAuthorizationScheme { get; set; }

        public void InitializeBlobStorageService(string account)
        {
            this.BlobStorageAccount = account;      
        }

        /// <summary>
        /// Nothing shown ever assigns the client, so this returns false.
        /// </summary>
        public bool Initialised()
        {
            if (_mobileClient == null)
            {
                return false;
            }
            
            return true;
        }

        public void LoginAsync(AuthenticationProvider provider, Action<AzureResponse<MobileServiceUser>> callback)
        {
        }

        public void Insert<T>(T item) where T : class
        {
        }

        public void Insert<T>(T item, Action<AzureResponse<T>> callback) where T : class
        {

        }

        public void InsertOrUpdate<T>(T item, Action<AzureResponse<T>> callback) where T : class
        {
        }

        private AzureResponse<T> GetErrorFromException<T>(Exception e)
        {
            string message = e.Message;
            // 400 is the default status unless a known error code below changes it.
            int httpStatusCode = 400;            
            string additionalErrorMessage = string.Empty;
                        
          
            // GameSparks error messages. PlayerWithIDAlreadyExists.
            if (message.StartsWith("CFHAZURE_ERROR"))
            {
                // Text after the first colon becomes the detail message; a message with this
                // prefix but no colon makes IndexOf return -1, and Substring(0, -1) throws.
                int splitter = message.IndexOf(':');
                string errorCode = message.Substring(0, splitter);
                additionalErrorMessage = message.Substring(splitter + 1);

                switch (errorCode)
                {
                    case "CFHAZURE_ERROR_GAMERTAGALREADYEXISTS":
                        // A duplicate gamer tag maps to 409 Conflict so callers can tell it from
                        // other failures.
                        httpStatusCode = (int)System.Net.HttpStatusCode.Conflict;
                        break;

                    default:
                        break;
                }
            }
            else
            {
                // The implementation from Azure Mobile Service 
                additionalErrorMessage = e.Message;
            }


            AzureResponse<T> response = new AzureResponse<T>(e, httpStatusCode)
                {
                    AdditionalErrorMessage = additionalErrorMessage
                };

            return response;
        }

        public void Update<T>(T item)  where T : class
        {
        }

        public void Delete<T>(T item) where T : class
        {
        }

        public void AddBlob(string sasQueryString, string containerName, string resourceName, string blobUrl, byte[] blobData, Action<AzureResponse<bool>> callback)
        {
        }

        public void Where<T>(Expression<Func<T, bool>> predicate, Action<AzureResponse<List<T>>> callback) where T : class
        {
        }

        public void Lookup<T>(string id, Action<AzureResponse<T>> callback) where T : class
        {
        }

        public void Read<T>(Action<AzureResponse<List<T>>> callback) where T : class
        {
        }

        public void GetDeviceRegisteredUsers<T>(string deviceId, Action<AzureResponse<List<T>>> callback) where T : class
        {
        }

        public void CustomAPI<T>(string apiName, Dictionary<string, string> apiParams, Action<AzureResponse<T>> callback) where T : class
        {
        }
    }

    #endregion // Azure Mobile Service Implementation
}
