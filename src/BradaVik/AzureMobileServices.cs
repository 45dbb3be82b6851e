/*
 * Client for a mobile-service REST backend and for blob storage, built on one shared HttpClient.
 * Table calls name the table after the type T and build a path under tables/, and custom calls
 * build one under api/. Each table and api request goes through Send, which blocks until the reply
 * arrives, turns the reply or any exception into an AzureResponse, and passes it to Deliver.
 * ErrorMessage and GetErrorFromException map failures, so a callback sees Status, HttpStatusCode
 * and AdditionalErrorMessage rather than an exception. Only the url/token constructor sets the
 * service address and key that Send uses.
 */
namespace BradaVik
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Net.Http;
    using System.Text;
    using System.Threading;
    using Newtonsoft.Json;

    #region Azure Mobile Service Implementation

    // Windows Azure Mobile Service using .NET
    // http://www.windowsazure.com/en-us/develop/mobile/tutorials/new-mobile-client-app-win/
    
    public class AzureMobileServices : IAzureMobileServices
    {
        /// <summary>
        /// One client serves every instance and request; the 30-second timeout surfaces in Send or
        /// AddBlob as an exception, which becomes a failed response with code 400.
        /// </summary>
        private static readonly HttpClient httpClient = new HttpClient() { Timeout = TimeSpan.FromSeconds(30) };
        /// <summary>
        /// Set only by the url/token constructor; Initialised reports whether it is non-null.
        /// </summary>
        private object _mobileClient;
        private string serviceUrl;
        private string applicationKey;
        public Action<AzureResponse<object>> OnError;
                
        /// <summary>
        /// Sets blob defaults only; serviceUrl and applicationKey stay null, so Initialised returns
        /// false for an instance built this way.
        /// </summary>
        public AzureMobileServices()
        {
            this.BlobType = "BlockBlob";
            this.BlobSharedKeyAuthorizationScheme = "SharedKey";
        }

        public AzureMobileServices(string url, string token)
        {
            // Ensures one trailing slash so relative paths join cleanly: a url ending in 'service'
            // becomes 'service/', and 'tables/Player' is appended after it.
            this.serviceUrl = url.EndsWith("/") ? url : url + "/";
            this.applicationKey = token;
            this._mobileClient = httpClient;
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
        /// True once the url/token constructor has set up the client.
        /// </summary>
        public bool Initialised()
        {
            if (_mobileClient == null)
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// There is no sign-in service for the providers here, so the login fails.
        /// </summary>
        public void LoginAsync(AuthenticationProvider provider, Action<AzureResponse<MobileServiceUser>> callback)
        {
            // Always fails: the NotSupportedException message lacks the CFHAZURE_ERROR prefix, so
            // the callback gets Failure with HttpStatusCode 400.
            Deliver(callback, GetErrorFromException<MobileServiceUser>(new NotSupportedException("No sign-in service for " + provider + ".")));
        }

        public void Insert<T>(T item) where T : class
        {
            // With a null callback Deliver drops the response, so the outcome is not reported, but
            // the call still blocks until the reply arrives.
            Insert(item, null);
        }

        public void Insert<T>(T item, Action<AzureResponse<T>> callback) where T : class
        {
            // The table name is the type's short name, so an instance of a class named Player
            // posts its JSON to tables/Player.
            Send(HttpMethod.Post, "tables/" + typeof(T).Name, item, callback);
        }

        /// <summary>
        /// The service matches the item on the table's key and inserts it or updates the row it finds.
        /// </summary>
        public void InsertOrUpdate<T>(T item, Action<AzureResponse<T>> callback) where T : class
        {
            // PATCH to the table route with no id in the path, unlike Update, which appends the
            // item's id.
            Send(HttpMethod.Patch, "tables/" + typeof(T).Name, item, callback);
        }

        /// <summary>
        /// Sends the request and hands the answer to the callback in the next frame: HttpStatusCode 0 on
        /// success, else the failure's code with the service's message.
        /// </summary>
        private void Send<T>(HttpMethod method, string path, object body, Action<AzureResponse<T>> callback)
        {
            AzureResponse<T> response;
            try
            {
                // serviceUrl already ends in '/', so path must be relative, with no leading slash.
                var request = new HttpRequestMessage(method, serviceUrl + path);
                // The application key goes in this header on every table and api call.
                request.Headers.Add("X-ZUMO-APPLICATION", applicationKey);
                // GET and DELETE pass a null body, so they send no content and no content type.
                if (body != null)
                {
                    request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                }

                // Blocks the calling thread until the reply arrives or the client times out; the
                // using disposes the reply after its body is read.
                using (var reply = httpClient.Send(request))
                {
                    var text = reply.Content.ReadAsStringAsync().Result;
                    if (reply.IsSuccessStatusCode)
                    {
                        // An empty success body yields default(T), which is null for the class
                        // types callers use; reads pass List<T>, so a JSON array is expected
                        // there.
                        var data = string.IsNullOrEmpty(text) ? default(T) : JsonConvert.DeserializeObject<T>(text);
                        response = new AzureResponse<T>(AzureResponseStatus.Success, 0, data);
                    }
                    else
                    {
                        var error = new Exception(ErrorMessage(text, reply));
                        // Service messages in the 'CFHAZURE_ERROR_X:detail' form are remapped by
                        // GetErrorFromException, which replaces the reply's code with 409 or 400;
                        // any other message keeps the reply's own status code.
                        response = error.Message.StartsWith("CFHAZURE_ERROR")
                            ? GetErrorFromException<T>(error)
                            : new AzureResponse<T>(error, (int)reply.StatusCode) { AdditionalErrorMessage = error.Message };
                    }
                }
            }
            catch (Exception e)
            {
                // Network failures, timeouts and JSON deserialization errors all land here and
                // become responses with code 400.
                response = GetErrorFromException<T>(e);
            }

            // Runs after failures as well, so a non-null callback is answered once per call.
            Deliver(callback, response);
        }

        /// <summary>
        /// Prefers the 'error' field of a JSON object body: {"error":"Bad id"} gives 'Bad id'. An
        /// empty, non-JSON or array body, or an object without that field, falls back to the
        /// reply's reason phrase.
        /// </summary>
        private static string ErrorMessage(string text, HttpResponseMessage reply)
        {
            try
            {
                var error = JsonConvert.DeserializeObject<Dictionary<string, object>>(text);
                object message;
                if (error != null && error.TryGetValue("error", out message) && message != null)
                {
                    return message.ToString();
                }
            }
            catch (JsonException)
            {
            }
            return reply.ReasonPhrase;
        }

        /// <summary>
        /// With a SynchronizationContext, as on Unity's main thread, the callback is queued and
        /// runs after Send returns. Without one, as on a worker thread, it runs inline before Send
        /// returns. A null callback discards the response.
        /// </summary>
        private static void Deliver<T>(Action<AzureResponse<T>> callback, AzureResponse<T> response)
        {
            if (callback == null)
            {
                return;
            }
            var context = SynchronizationContext.Current;
            if (context != null)
            {
                context.Post(state => callback(response), null);
            }
            else
            {
                callback(response);
            }
        }

        /// <summary>
        /// Reads the first public property named id in any letter case, such as Id or ID, and
        /// returns its value as text, or null when the type has none; Update and Delete pass that
        /// null to Uri.EscapeDataString, which throws before any request is made.
        /// </summary>
        private static string ItemId(object item)
        {
            var property = item.GetType().GetProperties().FirstOrDefault(p => string.Equals(p.Name, "id", StringComparison.OrdinalIgnoreCase));
            return property == null ? null : Convert.ToString(property.GetValue(item, null));
        }

        /// <summary>
        /// Builds a Failure response from an exception, with code 400 by default and the exception
        /// message as AdditionalErrorMessage.
        /// </summary>
        private AzureResponse<T> GetErrorFromException<T>(Exception e)
        {
            string message = e.Message;
            int httpStatusCode = 400;            
            string additionalErrorMessage = string.Empty;
                        
          
            // GameSparks error messages. PlayerWithIDAlreadyExists.
            if (message.StartsWith("CFHAZURE_ERROR"))
            {
                // Expects 'CODE:detail': for 'CFHAZURE_ERROR_GAMERTAGALREADYEXISTS:Taken' the code
                // is the text before the first colon, and 'Taken' becomes the additional message.
                int splitter = message.IndexOf(':');
                string errorCode = message.Substring(0, splitter);
                additionalErrorMessage = message.Substring(splitter + 1);

                // Only the gamertag code maps to 409 Conflict; every other CFHAZURE_ERROR code
                // keeps 400.
                switch (errorCode)
                {
                    case "CFHAZURE_ERROR_GAMERTAGALREADYEXISTS":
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
            // Passes no callback, so the result is dropped; the path carries the escaped id, for
            // example tables/Player/42.
            Send<T>(new HttpMethod("PATCH"), "tables/" + typeof(T).Name + "/" + Uri.EscapeDataString(ItemId(item)), item, null);
        }

        public void Delete<T>(T item) where T : class
        {
            // Sends neither body nor callback; the row is addressed by the item's id, as in
            // Update.
            Send<T>(HttpMethod.Delete, "tables/" + typeof(T).Name + "/" + Uri.EscapeDataString(ItemId(item)), null, null);
        }

        /// <summary>
        /// Puts the data at the blob's address with its shared access signature.
        /// </summary>
        public void AddBlob(string sasQueryString, string containerName, string resourceName, string blobUrl, byte[] blobData, Action<AzureResponse<bool>> callback)
        {
            AzureResponse<bool> response;
            try
            {
                // The SAS query string is the only authorization on this request; no application
                // key header is added.
                var request = new HttpRequestMessage(HttpMethod.Put, blobUrl + "?" + sasQueryString) { Content = new ByteArrayContent(blobData) };
                // The url/token constructor leaves BlobType null, so instances built that way send
                // BlockBlob.
                request.Headers.Add("x-ms-blob-type", BlobType ?? "BlockBlob");
                using (var reply = httpClient.Send(request))
                {
                    // Success carries true with code 0; a refused upload carries the reply's code
                    // and reason phrase, and exceptions become code 400 through
                    // GetErrorFromException.
                    response = reply.IsSuccessStatusCode
                        ? new AzureResponse<bool>(AzureResponseStatus.Success, 0, true)
                        : new AzureResponse<bool>(new Exception(reply.ReasonPhrase), (int)reply.StatusCode);
                }
            }
            catch (Exception e)
            {
                response = GetErrorFromException<bool>(e);
            }
            Deliver(callback, response);
        }

        /// <summary>
        /// Translates comparisons of a member with a value, joined with &amp;&amp;, into the service's filter.
        /// </summary>
        public void Where<T>(Expression<Func<T, bool>> predicate, Action<AzureResponse<List<T>>> callback) where T : class
        {
            // Filter runs before Send's try block, so an unsupported predicate throws
            // NotSupportedException to the caller instead of reaching the callback.
            Send(HttpMethod.Get, "tables/" + typeof(T).Name + "?$filter=" + Uri.EscapeDataString(Filter(predicate.Body)), null, callback);
        }

        /// <summary>
        /// Flattens the predicate recursively: when name holds Bob, x =&gt; x.Name == name
        /// &amp;&amp; x.Level == 3 becomes (Name eq 'Bob') and (Level eq '3'). Only &amp;&amp; and
        /// == with the member on the left are accepted; ||, != or a constant on the left throw.
        /// </summary>
        private static string Filter(Expression expression)
        {
            var binary = expression as BinaryExpression;
            if (binary != null && binary.NodeType == ExpressionType.AndAlso)
            {
                return Filter(binary.Left) + " and " + Filter(binary.Right);
            }
            if (binary != null && binary.NodeType == ExpressionType.Equal && binary.Left is MemberExpression)
            {
                // Compiles and runs the right side, so captured variables and method calls are
                // evaluated when Where is called, and their current values are sent.
                var value = Expression.Lambda(binary.Right).Compile().DynamicInvoke();
                // Every value is sent as quoted text, numbers included, and the column is the CLR
                // member name as written.
                return FilterTerm(((MemberExpression)binary.Left).Member.Name, Convert.ToString(value));
            }
            throw new NotSupportedException("Unsupported filter: " + expression);
        }

        private static string FilterTerm(string column, string value)
        {
            // Doubles single quotes, so O'Neil becomes 'O''Neil' inside the quoted literal;
            // callers then escape the whole filter for the url.
            return string.Format("({0} eq '{1}')", column, value.Replace("'", "''"));
        }

        public void Lookup<T>(string id, Action<AzureResponse<T>> callback) where T : class
        {
            // A null id throws from Uri.EscapeDataString before any request; any other id is
            // url-escaped into the path.
            Send(HttpMethod.Get, "tables/" + typeof(T).Name + "/" + Uri.EscapeDataString(id), null, callback);
        }

        public void Read<T>(Action<AzureResponse<List<T>>> callback) where T : class
        {
            // Fetches the table with no filter; the reply must deserialize as a JSON array into
            // List<T>.
            Send(HttpMethod.Get, "tables/" + typeof(T).Name, null, callback);
        }

        /// <summary>
        /// The players checked in on that device.
        /// </summary>
        public void GetDeviceRegisteredUsers<T>(string deviceId, Action<AzureResponse<List<T>>> callback) where T : class
        {
            // Filters on a column named deviceid whatever T's property names are.
            Send(HttpMethod.Get, "tables/" + typeof(T).Name + "?$filter=" + Uri.EscapeDataString(FilterTerm("deviceid", deviceId)), null, callback);
        }

        public void CustomAPI<T>(string apiName, Dictionary<string, string> apiParams, Action<AzureResponse<T>> callback) where T : class
        {
            // Builds an escaped query: {level: 2, name: a b} gives 'level=2&name=a%20b'. Null
            // values become empty, and a null dictionary gives an empty query, which leaves a
            // trailing '?'.
            var query = string.Join("&", (apiParams ?? new Dictionary<string, string>())
                .Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? string.Empty)).ToArray());
            // Posts with no body; all arguments travel in the query string.
            Send(HttpMethod.Post, "api/" + apiName + "?" + query, null, callback);
        }
    }

    #endregion // Azure Mobile Service Implementation
}
