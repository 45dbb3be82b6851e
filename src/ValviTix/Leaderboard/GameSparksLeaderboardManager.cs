/*
 * A singleton Unity component that runs a small state machine in its update override and offers
 * static calls that post game results to a leaderboard web service and fetch leaderboards from it.
 * An Uninitialized manager starts an initialization coroutine that moves it to Idle, and an Idle
 * manager then moves to PullingOnlineData. Each request builds a URL under Host.HostName and sends
 * it through a WebServiceProxy component, and the completion handler reports through a delegate
 * and then destroys and disposes the proxy. Leaderboard fetches first check a JSON cache in
 * PlayerPrefs keyed by a caller-supplied Guid, and a fresh download can refresh that cache. Boards
 * can also be saved to and loaded from JSON files under Application.persistentDataPath.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using ValviTix.ApplicationModel;
using ValviTix.Web;
using System.Globalization;
using Newtonsoft.Json;
using System.IO;

namespace ValviTix.Leaderboard
{
    public class GameSparksLeaderboardManager : ZALRADEXSingleton<GameSparksLeaderboardManager>
    {
        /// <summary>
        /// Parsed into UserSessionId on start when it is non-empty; it must be in a Guid format, or
        /// the Guid constructor throws FormatException.
        /// </summary>
        public string userSessionId;

        /// <summary>
        /// Read by OnUpdateOverride and InitializeHelper; set by Initialize, the initialization
        /// coroutine and FetchGameSparksLeaderboardData.
        /// </summary>
        private ManagerState State { get; set; }

        /// <summary>
        /// Static, so once any instance finishes initializing it stays true for the whole process;
        /// EnsureInitialized checks it.
        /// </summary>
        static bool _isInitialized = false;

        private const int ServiceRequestRetryCountMax = 3;
        private const string LeaderBoardDataLocalCacheCategory = "LeaderBoardDataCache";

        /// <summary>
        /// The shared session id, set from userSessionId on start or through InitializeHelper.
        /// </summary>
        public static System.Guid UserSessionId
        {
            get;
            set;
        }

        /// <summary>
        /// Keeps MonitorFacebookLogInStatus from running twice at once.
        /// </summary>
        private bool _monitoringFBConnect = false;
        private bool _isBusy = false;

        /// <summary>
        /// returnCode is true only together with Success.
        /// </summary>
        public delegate void PostGameResultCompletedDelegate(ServiceRequestResult result, bool returnCode);

        public delegate void GetSimpleLeaderBoardDataCompleteDelegate(ServiceRequestResult result, SimpleLeaderBoardInfo returnObject);

        /// <summary>
        /// The request paths shown report only Success and ErrorUnknown.
        /// </summary>
        public enum ServiceRequestResult
        {
            Success = 0,
            Cancelled,
            ErrorEndpointNotFound,
            ErrorCommunication,
            ErrorUnknown,
            ErrorClientOutOfSync,
            ErrorAuthTokenExpired
        }

        public enum SoftwareClientTypes
        {
            Unknown = 0,
            WindowsPhoneDevice,
            Windows8Computer,
            iOSDevice,
            MacComputer,
            AndroidDevice,
            Facebook,
            WebPage
        }
        
        /// <summary>
        /// An empty userSessionId leaves UserSessionId as it was, so a value given earlier through
        /// InitializeHelper is kept.
        /// </summary>
        protected override void OnStartOverride()
        {
            base.OnStartOverride();
            if (!String.IsNullOrEmpty(userSessionId))
            {
                UserSessionId = new Guid(userSessionId);
            }
        }

        /// <summary>
        /// Uninitialized starts initialization and Idle moves on to PullingOnlineData; every other
        /// state, including Initializing while the coroutine is pending, does nothing here.
        /// </summary>
        protected override void OnUpdateOverride()
        {
            base.OnUpdateOverride();
            switch(State)
            {
                case ManagerState.Uninitialized:
                    {
                        this.Initialize();
                    }
                    break;
                case ManagerState.Idle:
                    {
                        this.FetchGameSparksLeaderboardData();
                    }
                    break;
                default:
                    {
                        break;
                    }
            }
        }

        private void Initialize()
        {
            // Set before the coroutine starts, so a later update cannot start initialization a
            // second time.
            this.State = ManagerState.Initializing;
            StartCoroutine(this.InitializeCoRoutine());
        }

        /// <summary>
        /// Unity runs a coroutine up to its first yield inside StartCoroutine, so the flag and the
        /// Idle state are already set when Initialize returns.
        /// </summary>
        private IEnumerator InitializeCoRoutine()
        {
            _isInitialized = true;
            this.State = ManagerState.Idle;
            yield return null;
        }

        public void InitializeHelper(Guid userSessionId, string applicationVersion)
        {
            // Allowed only while the state is Uninitialized, that is, before an update has run
            // Initialize; after that it throws.
            if (this.State != ManagerState.Uninitialized)
            {
                throw new InvalidOperationException("LeaderboardManger is already initialized.");
            }

            GameSparksLeaderboardManager.UserSessionId = userSessionId;
        }

        /// <summary>
        /// Signals an uninitialized manager by throwing, so whenever the call returns, its value is
        /// true.
        /// </summary>
        private static bool EnsureInitialized()
        {
            if (!_isInitialized)
            {
                throw new InvalidOperationException("LeaderboardManger in not initialized.");
            }
            return true;
        }
        private void FetchGameSparksLeaderboardData()
        {
            // Leaving Idle means the update loop reaches this once per entry into Idle.
            this.State = ManagerState.PullingOnlineData;

        }

        private void UpdateProfileArea()
        {
        }

        private IEnumerator MonitorFacebookLogInStatus()
        {
            // A second start while one run is waiting returns at once; the flag clears after one
            // end-of-frame wait.
            if (!_monitoringFBConnect)
            {
                _monitoringFBConnect = true;

                yield return new WaitForEndOfFrame();
                
                _monitoringFBConnect = false;
            }
        }

        /// <summary>
        /// Submits a game result to the leaderboard web service.
        /// </summary>
        public static void SubmitGameResult(GameObject worker, SimpleGameResultInfo gameResult)
        {
            // Passes no completion delegate, so the outcome is not reported to the caller.
            SubmitGameResult(worker, gameResult, null);
        }

        /// <summary>
        /// Posts the JSON-serialized result to the AddGameResult endpoint through a proxy on
        /// worker, with an empty session Guid and the app version. Success requires an empty
        /// response error and the COMPLETED state; anything else is reported as ErrorUnknown with
        /// false.
        /// </summary>
        public static void SubmitGameResult(GameObject worker, SimpleGameResultInfo gameResult, PostGameResultCompletedDelegate onCompleteDelegate)
        {
            string serviceUrl = string.Format(CultureInfo.InvariantCulture, "{0}/GameService/LeaderBoardService.svc/AddGameResult",
                                    Host.HostName);
            var proxy = Utils.CreateWebProxy(worker, serviceUrl, "POST", System.Guid.Empty, ValviTixApplicationSettings.SharedInstance.Version, JsonConvert.SerializeObject(gameResult));
            
            proxy.OnCompleted += (object sender, WebServiceProxyResponseArgs args) =>
            {

                WebServiceProxy wsp = sender as WebServiceProxy;
                bool reported = false;
                try
                {
                    if (String.IsNullOrEmpty(args.Response.error) && args.State == EnumWebServiceProxyState.COMPLETED)
                    {
                        if(onCompleteDelegate != null)
                        {
                            reported = true;
                            onCompleteDelegate.Invoke(ServiceRequestResult.Success, true);
                        }
                    }
                    else
                    {
                        if (onCompleteDelegate != null)
                        {
                            reported = true;
                            onCompleteDelegate.Invoke(ServiceRequestResult.ErrorUnknown, false);
                        }
                    }

                
                }
                catch
                {
                    // A delegate that has been called already, and threw, is not called again.
                    if (onCompleteDelegate != null && !reported)
                    {
                        onCompleteDelegate.Invoke(ServiceRequestResult.ErrorUnknown, false);
                    }
                }

                // Destroy removes the proxy component at the end of the frame and Dispose releases
                // it; both run after the delegate, including when the delegate threw.
                Object.Destroy(wsp);
                wsp.Dispose();
                return;
            };

            proxy.Execute();
        }

        /// <summary>
        /// Serves the cached board when the PlayerPrefs entry for uniqueLocalCacheId was fetched
        /// less than 10 seconds ago, calling liveDataDownloadCompletedCallback synchronously and
        /// skipping the network; otherwise it sends a GET and reports asynchronously. Example: for
        /// a board cached at 12:00:00 UTC, a call at 12:00:09 is served from the cache and one at
        /// 12:00:11 goes online. It returns true on both paths.
        /// </summary>
        public static bool GetSimpleLeaderBoardData(System.Guid gameId, int gameMode, PeriodKind periodKind, DateTime startTime, SimpleRankKind rankKind, int startIndex, int count, Guid uniqueLocalCacheId, GetSimpleLeaderBoardDataCompleteDelegate localcacheLoadCompletedCallback, GetSimpleLeaderBoardDataCompleteDelegate liveDataDownloadCompletedCallback, bool cacheNewData)
        {
            ServiceRequestResult localCacheResult = ServiceRequestResult.ErrorUnknown;

            // Guid formatting does not depend on culture, so the key stays the same; the cache
            // check here and the write in the wrapper below use it.
            var localLeaderboardKey = string.Format("LocalLeaderboard{0}", uniqueLocalCacheId);

            if(PlayerPrefs.HasKey(localLeaderboardKey))
            {
                string leaderBoardCacheData = PlayerPrefs.GetString(localLeaderboardKey);
                // A cache entry that fails to parse is ignored, and the request falls through to
                // the network.
                try
                {
                    var cachedLeaderBoard = JsonConvert.DeserializeObject<SimpleLeaderboardCacheInfo>(leaderBoardCacheData);
                    if (cachedLeaderBoard != null)
                    {
                        var fetchedTimestamp = cachedLeaderBoard.FetchedTimestamp;
                        if (fetchedTimestamp.AddSeconds(10) > DateTime.UtcNow)
                        {
                            localCacheResult = ServiceRequestResult.Success;
                            if (liveDataDownloadCompletedCallback != null)
                            {
                                liveDataDownloadCompletedCallback.Invoke(localCacheResult, cachedLeaderBoard.BoardInfo);
                            }
                            return true;
                        }
                    }
                }
                catch (Exception) { }

                
            }

            DateTime requestTimeStamp = DateTime.UtcNow;

            GetSimpleLeaderBoardDataCompleteDelegate completedCallback = liveDataDownloadCompletedCallback;
            // Wraps the caller's callback. On success it refreshes the cache with the current UTC
            // time, but only when cacheNewData is set and the cache id is not Guid.Empty. It then
            // forwards the result, including ErrorUnknown with a null board.
            GetSimpleLeaderBoardDataCompleteDelegate onlineCallbackWrapper = (ServiceRequestResult serviceResult, SimpleLeaderBoardInfo liveLeaderboardInfo) =>
                {
                    if (serviceResult == ServiceRequestResult.Success)
                    {
                        if (cacheNewData && uniqueLocalCacheId != Guid.Empty)
                        {
                            try
                            {
                                SimpleLeaderboardCacheInfo cachedInfo = new SimpleLeaderboardCacheInfo 
                                { 
                                    BoardInfo = liveLeaderboardInfo, 
                                    FetchedTimestamp = DateTime.UtcNow 
                                };

                                // Kept in preferences under the key the cache check above reads.
                                PlayerPrefs.SetString(localLeaderboardKey, JsonConvert.SerializeObject(cachedInfo));
                            }
                            catch (Exception)
                            {
                                // A failed cache write is logged, and the callback still runs.
                                Debug.LogError("Failed to save new leaderboard data cache.");
                            }
                        }
                    }
                    if (completedCallback != null)
                    {
                        completedCallback.Invoke(serviceResult, liveLeaderboardInfo);
                    }
                    return;
                };

            // Each filter is one path segment, with the start time given in ticks and the enums
            // given by name. Example: gameMode 2, startIndex 0 and count 25 put 2, 0 and 25 into
            // their segments.
            var serviceUrl = string.Format(CultureInfo.InvariantCulture, 
                "{0}/GameService/LeaderBoardService.svc/SimpleLeaderBoard/{1}/{2}/{3}/{4}/{5}/{6}/{7}",
                                    Host.HostName,
                                    gameId,
                                    gameMode,
                                    periodKind,
                                    startTime.Ticks,
                                    rankKind,
                                    startIndex,
                                    count);
            // The proxy is added to the singleton's GameObject, so a SharedInstance must exist for
            // this static call.
            WebServiceProxy proxy = ValviTix.Web.Utils.CreateWebProxy(GameSparksLeaderboardManager.SharedInstance.gameObject, serviceUrl, "GET", System.Guid.Empty, ValviTixApplicationSettings.SharedInstance.Version);
            proxy.OnCompleted += (object sender, WebServiceProxyResponseArgs args) =>
            {
                WebServiceProxy wsp = sender as WebServiceProxy;
                bool reported = false;
                try
                {
                    var leaderboardInfo = JsonConvert.DeserializeObject<SimpleLeaderBoardInfo>(args.Response.text);
                    if(leaderboardInfo != null && leaderboardInfo.BoardData != null)
                    {
                        // Success only when the board and its entries were parsed; a failure is
                        // reported as ErrorUnknown with no board.
                        reported = true;
                        onlineCallbackWrapper.Invoke(ServiceRequestResult.Success, leaderboardInfo);
                    }
                    else
                    {
                        reported = true;
                        onlineCallbackWrapper.Invoke(ServiceRequestResult.ErrorUnknown, null);
                    }
                }
                catch (Exception)
                {
                    // reported is still false here only when parsing threw, so a malformed
                    // response still produces one ErrorUnknown callback.
                    if (!reported)
                    {
                        onlineCallbackWrapper.Invoke(ServiceRequestResult.ErrorUnknown, null);
                    }
                }
                Object.Destroy(wsp);
                wsp.Dispose();
                return;
            };

            proxy.Execute();

            return true;
        }

        /// <summary>
        /// Writes the board as JSON to a file under Application.persistentDataPath, replacing any
        /// existing file, and I/O errors propagate. The trailing newline from WriteLine does not
        /// affect LoadLeaderboardDataFromFile, because Json.NET ignores trailing whitespace.
        /// </summary>
        public static void SaveLeaderboardDataToFile(string fileName, SimpleLeaderBoardInfo leaderboard)
        {
            var path = Application.persistentDataPath + "/" + fileName;            
            string jsonData = JsonConvert.SerializeObject(leaderboard);
            using (StreamWriter writer = File.CreateText(path))
            {
                writer.WriteLine(jsonData);
            }
        }

        /// <summary>
        /// Returns null when the file is missing; otherwise it reads and parses the whole file, and
        /// a parse error is thrown to the caller.
        /// </summary>
        public static SimpleLeaderBoardInfo LoadLeaderboardDataFromFile(string fileName)
        {
            var path = Application.persistentDataPath + "/" + fileName;
            var fileInfo = new FileInfo(path);
            if (fileInfo.Exists)
            {
                string output;
                using (TextReader reader = fileInfo.OpenText())
                {
                    output = reader.ReadToEnd();
                }
                return JsonConvert.DeserializeObject<SimpleLeaderBoardInfo>(output);
            }

            return null;
        }


        private static void OnGetSimpleLeaderBoardDataCompleted(IAsyncResult ar)
        {

        }

        /// <summary>
        /// _isBusy stays true from GetSimpleLeaderboardData until its completion handler runs.
        /// </summary>
        private void SetBusy(bool busy)
        {
            _isBusy = busy;
        }

        /// <summary>
        /// Each call adds a new WebServiceProxy component to this GameObject, and the completion
        /// handler destroys it.
        /// </summary>
        private WebServiceProxy CreateProxy()
        {
            return this.gameObject.AddComponent<WebServiceProxy>();
        }

        /// <summary>
        /// The requested count becomes the last path segment of the URL.
        /// </summary>
        public void GetSimpleLeaderboardData(int count)
        {
            this.SetBusy(true);
            WebServiceProxy proxy = CreateProxy();
            proxy.OnCompleted += GetSimpleLeaderboardDataCompleted;
            string serviceUrl = "https://restservices.example/GameService/LeaderBoardService.svc/SimpleLeaderBoard/YOUR_GAME_ID/1/AllTime/634936577382472902/Score/1/" + count;
            proxy.GET(serviceUrl, 30, true);
        }

        private void GetSimpleLeaderboardDataCompleted(object sender, WebServiceProxyResponseArgs args)
        {
            // Parse errors are swallowed here, so proxy cleanup and clearing the busy flag run on
            // every path.
            try
            {
                var leaderboardInfo = JsonConvert.DeserializeObject<SimpleLeaderBoardInfo>(args.Response.text);
                if (leaderboardInfo != null && leaderboardInfo.BoardData != null)
                {
                    for (int i = 0; i < leaderboardInfo.BoardData.Length; i++)
                    {
                        var data = leaderboardInfo.BoardData[i];
                    }
                }
            }
            catch
            {
            }
            WebServiceProxy proxy = sender as WebServiceProxy;
            Object.Destroy(proxy);
            proxy.Dispose();
            this.SetBusy(false);
        }

        // Weekly Board
        private void OnWeeklyLeaderboardButtonClicked()
        {
        }

        
        // Friends Board
        private void OnFriendsLeaderboardButtonClicked()
        {
            // Without a Facebook connection this shows a yes/no prompt, and Yes starts a login
            // with the app id and permissions from ValviTixApplicationSettings.
            if (!BradaVik.Utility.Social.IsFacebookConnected)
            {
                MessageBoxManager.ShowMessageBox(
                    "Facebook Connect Required",
                    "To submit score and compete with friends,",
                    "you need to connect to Facebook.",
                    "Connect now?",
                    ZALRADEXMessageBoxButtons.YesNo,
                    (bttn, res) =>
                    {
                        if (res == ZALRADEXMessageBoxResult.Yes)
                        {
                            BradaVik.Utility.Social.FacebookLogin(
                                ValviTixApplicationSettings.SharedInstance.FacebookAppId,
                                ValviTixApplicationSettings.SharedInstance.FacebookAppPermissions,
                                (succeeded) =>
                                {
                                });
                        }
                    });
            }
        }
    }
}
