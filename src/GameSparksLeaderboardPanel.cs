/*
 * Base behaviour for a leaderboard panel that shows cached leaderboard JSON first and then
 * periodically has a subclass fetch online data. A repeating one-second timer calls UpdateHelper,
 * which acts only in the Idle state. Subclasses override GetOnlineData, ProcessLocalCachedData and
 * ProcessNewData, and they move through the engine states with SetState. SetState also shows the
 * refresh button only while idle. Cached data goes to PlayerPrefs under localCacheName, with a
 * companion entry holding UTC ticks.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using System.Collections.Generic;
using GameSparks.Core;

/// <summary>
/// Only Idle lets an update start; every other state makes the timer tick do nothing.
/// </summary>
public enum LeaderboardEngineState
{
    Initializing,
    Updating,
    Idle,
    FetchOnlineData,
    ProcessingOnlineData,
    ProcessingLocalCache
}

public partial class GameSparksLeaderboardPanel : MonoBehaviour
{

    public string title;
    public Text titleText;
    public Text lastUpdateText;
    public Button refreshButton;
    public GameObject contentPanel;
    public string localCacheName;
    public GameObject itemPrefab;
    public Scrollbar verticalScrollbar;
    public LeaderboardEngineState State;

    /// <summary>
    /// False until an online attempt is made while GS is available; while it is false, each idle
    /// tick retries and ignores updateInterval.
    /// </summary>
    bool _firstTryAfterGSAvailable = false;
    public float updateInterval = 120.0f;
    public DateTime LastSuccessUpdateTime = DateTime.MinValue;
    public DateTime LastUpdateRetryTime = DateTime.MinValue;

    public bool IsLocalCacheLoaded { get; protected set; }

    public DateTime LastUpdate { get; protected set; }

    public List<GameObject> _allItems = new List<GameObject>();

    void Awake()
    {
        SetState(LeaderboardEngineState.Initializing);

        // Without the singleton the panel stays Initializing, so UpdateHelper always returns
        // early.
        if (GameSparksUnity.SharedInstance == null)
        {
            Debug.LogWarning("GameSparksUnity singleton is missing.");
        }
        else
        {
            SetState(LeaderboardEngineState.Idle);
        }
        // The first tick comes after half a second and then one every second; a tick is cheap when
        // the panel is not idle or an update is not due.
        InvokeRepeating("PeriodicUpdateProc", 0.5f, 1.0f);
    }
        
    protected void SetState(LeaderboardEngineState newState)
    {
        // Setting the same state is ignored, so OnStateChanged fires only on real transitions.
        if (State != newState)
        {
            var oldState = State;
            State = newState;
            if (refreshButton != null)
            {
                refreshButton.gameObject.SetActive(State == LeaderboardEngineState.Idle);
            }
            OnStateChanged(oldState, State);
        }
    }

    protected virtual void OnStateChanged(LeaderboardEngineState oldState, LeaderboardEngineState newState)
    {
    }

    void PeriodicUpdateProc()
    {
        UpdateHelper(false);
    }
    
    #region ExposedMethods
    private void UpdateHelper(bool force)
    {
        if (State != LeaderboardEngineState.Idle)
        {
            return;
        }

        // Measures time since the last online attempt, successful or not; with the default
        // MinValue the first difference is enormous.
        TimeSpan diff = (DateTime.UtcNow - LastUpdateRetryTime);
        // The first tick tries the local cache (LoadCachedData then sets IsLocalCacheLoaded);
        // later ticks fetch online.
        if (IsLocalCacheLoaded == false)
        {
            string cachedData;
            DateTime cacheTime;
            if (LoadCachedData(out cachedData, out cacheTime) == true)
            {
                ProcessLocalCachedData(cachedData, cacheTime);
            }
        }
        else
        {
            // With updateInterval 120, a last attempt 130 seconds ago gives 130 > 120 and a fetch
            // starts; at 100 seconds it waits unless forced or the first attempt while available
            // is still pending.
            if (force == true || _firstTryAfterGSAvailable == false || diff.TotalSeconds > updateInterval)
            {
                if (GS.Available == true)
                {
                    _firstTryAfterGSAvailable = true;
                }

                LastUpdateRetryTime = DateTime.UtcNow;
                    
                GetOnlineData(this);
            }
        }
    }

    protected void CacheLeaderboardDataLocally(string jsonData)
    {
        PlayerPrefs.SetString(localCacheName, jsonData);
        // The timestamp is stored as invariant-culture UTC ticks so it parses back the same way on
        // any device locale.
        PlayerPrefs.SetString(localCacheName + "date", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.Save();
    }

    public void RefreshList()
    {
        if (State == LeaderboardEngineState.Idle)
        {
            // Forcing skips the interval check only once the local cache is loaded; before that,
            // this call just tries the cache.
            UpdateHelper(true);
        }
    }
    #endregion

    #region NewMethods
    protected virtual void GetOnlineData(object context)
    {
    }

    protected virtual void ProcessLocalCachedData(string data, DateTime cacheDate)
    {
    }

    protected virtual void ProcessNewData(object response)
    {
    }

    protected virtual void ProcessNewData(bool hasErrors, string JSONString, GSEnumerable<LeaderboardDataResponse._LeaderboardData> data)
    {
    }

    #endregion

}
