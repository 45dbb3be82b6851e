/*
 * Fills a scrolling XP leaderboard with one row per GameSparks entry. The GetOnlineData callback
 * hands the whole response to ProcessNewData, which caches its JSON, rebuilds rows from a static
 * pool, sizes the content panel and records the update time. ProcessLocalCachedData turns cached
 * JSON back into a MOST_XP response and passes it through the same path.
 */
using System.Collections.Generic;
using System;
using GameSparks.Core;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

using UnityEngine;

public class MostXPLeaderboardPanel : GameSparksLeaderboardPanel 
{

	/// <summary>
	/// Receives the response as an object and reads it as a MOST_XP response. The score comes from
	/// the XP field.
	/// </summary>
	protected override void ProcessNewData (object response)
	{
		var lbResult = response as LeaderboardDataResponse_MOST_XP;
		
		if (lbResult.HasErrors)
		{
			SetState(LeaderboardEngineState.Idle);
			return;
		}
		
		SetState(LeaderboardEngineState.ProcessingOnlineData);
		
		RemoveItemsUI();
		
		CacheLeaderboardDataLocally(lbResult.JSONString);
		// Pooled rows of a scene that has unloaded were destroyed with it.
		_itemUIPool.RemoveAll(row => row == null);
		int index = 0;
		foreach (var entry in lbResult.Data)
		{
			GameObject itemGo = null;
			// Pooled rows are reused before any new one is instantiated.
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
				var dt = System.DateTime.Parse(entry.When);
				item.rank = entry.Rank.ToString();
				item.username = entry.UserName;
				item.score = entry.GetNumberValue("XP").ToString();
				item.date = string.Format("{0:MM/dd/yyyy HH:mm}", dt.ToLocalTime());
				
				item.UpdateUI();
			}
		}
		
		RectTransform rt = contentPanel.transform as RectTransform;
		// The height is 60 per row plus 10, so 50 entries give 3010.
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
	/// <summary>
	/// Static, so it is shared by every panel of this class but kept apart from the bingo panel's
	/// pool.
	/// </summary>
	public static List<GameObject> _itemUIPool = new List<GameObject>();


	protected override void GetOnlineData(object context)
	{
		if (GS.Available == false)
		{
			lastUpdateText.text = "Cannot connect to server.";
			return;
		}

		// These returns only change the message, and the state stays as it was.
		if (fetchOnlyWhenSignedIn && GS.Authenticated == false)
		{
			lastUpdateText.text = "Please sign in first.";
			return;			
		}
		
		SetState(LeaderboardEngineState.FetchOnlineData);
		
		try
		{
			new LeaderboardDataRequest_MOST_XP().SetEntryCount(count).Send((response) => 
			 {
				State = LeaderboardEngineState.ProcessingLocalCache;
				ProcessNewData(response);
				State = LeaderboardEngineState.Idle;
			}, fetchTimeOut);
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
	/// Detached rows leave the content panel empty for the next rebuild but stay in the pool.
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
		var cachedResponse = new LeaderboardDataResponse_MOST_XP(new GSData(json));
		
		ProcessNewData(cachedResponse);
		// The rows are as old as the cache, which keeps its own date.
		LastSuccessUpdateTime = cacheDate;
		lastUpdateText.text = string.Format("Last update {0:MM/dd/yyyy HH:mm}", cacheDate.ToLocalTime());
		// Ticks written in invariant culture keep the stored date the same whatever the device
		// locale.
		PlayerPrefs.SetString(localCacheName + "date", cacheDate.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}
}
