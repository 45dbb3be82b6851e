/*
 * Fills a scrolling leaderboard with one row per GameSparks entry, using the all-time or weekly
 * bingo board as leaderboardType selects. The GetOnlineData callback passes the response to
 * ProcessNewData, which caches the JSON, takes rows from a static pool, sizes the content panel
 * and records the update time. ProcessLocalCachedData rebuilds the same response type from cached
 * JSON and sends it through ProcessNewData as well.
 */
using System.Collections.Generic;
using System;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

using UnityEngine;

public class MostBingoLeaderboardPanel : GameSparksLeaderboardPanel 
{

	protected override void ProcessNewData (bool hasErrors, string JSONString, GSEnumerable<LeaderboardDataResponse._LeaderboardData> data)
	{
		// On error the old rows stay in place and the state returns to Idle.
		if (hasErrors)
		{
			SetState(LeaderboardEngineState.Idle);
			return;
		}
		
		RemoveItemsUI();
		
		SetState(LeaderboardEngineState.ProcessingOnlineData);
		
		CacheLeaderboardDataLocally(JSONString);
		// Pooled rows of a scene that has unloaded were destroyed with it.
		_itemUIPool.RemoveAll(row => row == null);
		int index = 0;
		foreach (var entry in data)
		{
			GameObject itemGo = null;
			// Takes the first pooled row when one exists, so rows detached by RemoveItemsUI are
			// reused instead of being instantiated again.
			if (_itemUIPool.Count > 0)
			{
				itemGo= _itemUIPool[0];
				_itemUIPool.RemoveAt(0);
			}
			else
			{
				itemGo = Instantiate(itemPrefab); 
			}
			itemGo.transform.SetParent(contentPanel.transform, false);
			++index;
			itemGo.transform.localScale = Vector3.one;

			GameSparksSimpleLeaderboardItem item = itemGo.GetComponent< GameSparksSimpleLeaderboardItem>();
			if (item != null)
			{
				// Parse uses the current culture, and ToLocalTime treats a time parsed without a
				// zone as UTC.
				var dt = System.DateTime.Parse(entry.When);
				item.rank = entry.Rank.ToString();
				item.username = entry.UserName;
				item.score = entry.GetNumberValue("BINGO").ToString();
				item.date = string.Format("{0:MM/dd/yyyy HH:mm}", dt.ToLocalTime());
				
				item.UpdateUI();
			}
		}
		
		RectTransform rt = contentPanel.transform as RectTransform;
		// Each row takes 60 units plus 10 in total, so 100 entries give a height of 6010; the
		// width stays the same.
		rt.sizeDelta = new Vector2(rt.sizeDelta.x, 60 * index + 10);
		
		verticalScrollbar.value = 1;
		
		LastSuccessUpdateTime = DateTime.UtcNow;
		var updateTime = LastSuccessUpdateTime.ToLocalTime();
		lastUpdateText.text = string.Format("Last update {0:MM/dd/yyyy HH:mm}", updateTime);
		
		SetState(LeaderboardEngineState.Idle);
	}

	public bool fetchOnlyWhenSignedIn = false;
	public int count = 100;
	public int fetchTimeOut = 10;
	public BingoLeaderboardType leaderboardType;
	/// <summary>
	/// Static, so every panel of this class shares one pool.
	/// </summary>
	public static List<GameObject> _itemUIPool = new List<GameObject>();


	protected override void GetOnlineData(object context)
	{
		if (GS.Available == false)
		{
			lastUpdateText.text = "Cannot connect to server.";
			return;
		}

		// Both early returns only set the message and leave the state unchanged.
		if (fetchOnlyWhenSignedIn && GS.Authenticated == false)
		{
			lastUpdateText.text = "Please sign in first.";
			return;			
		}
		
		SetState(LeaderboardEngineState.FetchOnlineData);
		
		try
		{
			switch(leaderboardType)
			{
			case BingoLeaderboardType.AllTimeMostBingos:
				// The callback sets Idle at the end, whatever ProcessNewData set along the way.
				new LeaderboardDataRequest_MOST_BINGO().SetEntryCount(count).Send((response) => 
				 {
					State = LeaderboardEngineState.ProcessingLocalCache;
					ProcessNewData(response.HasErrors, response.JSONString, response.Data);
					State = LeaderboardEngineState.Idle;
				}, fetchTimeOut);
				break;
			case BingoLeaderboardType.WeeklyMostOnlineBingos:
				new LeaderboardDataRequest_ONLINEBINGO_LB_WEEKLY().SetEntryCount(count).Send((response) => 
				 {
					State = LeaderboardEngineState.ProcessingLocalCache;
					ProcessNewData(response.HasErrors, response.JSONString, response.Data);
					State = LeaderboardEngineState.Idle;
				}, fetchTimeOut);
				break;
			}
		} 
		catch (System.Exception e)
		{
			Debug.LogError(e.ToString());
			
			SetState(LeaderboardEngineState.Idle);
		}
	}

	void OnDestroy()
	{
		RemoveItemsUI();
	}

	/// <summary>
	/// Takes every row out of the content panel so a rebuild starts empty, while keeping each
	/// GameObject in the pool for reuse.
	/// </summary>
	void RemoveItemsUI()
	{
		var items = contentPanel.GetComponentsInChildren<GameSparksSimpleLeaderboardItem>();
		foreach(var item in items)
		{
			_itemUIPool.Add(item.gameObject);
			item.transform.SetParent(null);
		}
	}

	protected override void ProcessLocalCachedData(string data, DateTime cacheDate)
	{
		var json = GSJson.From(data) as IDictionary<string, object>;
		switch(leaderboardType)
		{
		case BingoLeaderboardType.AllTimeMostBingos:
		{
			var cachedResponse = new LeaderboardDataResponse_MOST_BINGO(new GSData(json));
			ProcessNewData(cachedResponse.HasErrors, cachedResponse.JSONString, cachedResponse.Data);
		}
			break;
		case BingoLeaderboardType.WeeklyMostOnlineBingos:
		{
			var cachedResponse = new LeaderboardDataResponse_ONLINEBINGO_LB_WEEKLY(new GSData(json));
			ProcessNewData(cachedResponse.HasErrors, cachedResponse.JSONString, cachedResponse.Data);
		}	
			break;
		}
		// The rows are as old as the cache, which keeps its own date.
		LastSuccessUpdateTime = cacheDate;
		lastUpdateText.text = string.Format("Last update {0:MM/dd/yyyy HH:mm}", cacheDate.ToLocalTime());
		// Saves the cache date as ticks in invariant culture under the cache name plus "date".
		PlayerPrefs.SetString(localCacheName + "date", cacheDate.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}
}
