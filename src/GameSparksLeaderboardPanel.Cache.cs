using System;
using System.Globalization;
using UnityEngine;

public partial class GameSparksLeaderboardPanel
{
    /// <summary>
    /// Reads back what CacheLeaderboardDataLocally wrote. Once tried, the cache counts as loaded,
    /// whether or not there was one.
    /// </summary>
    protected bool LoadCachedData(out string data, out DateTime cacheTime)
    {
        IsLocalCacheLoaded = true;
        data = PlayerPrefs.GetString(localCacheName, string.Empty);
        long ticks;
        if (string.IsNullOrEmpty(data) ||
            !long.TryParse(PlayerPrefs.GetString(localCacheName + "date", string.Empty), NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks))
        {
            cacheTime = DateTime.MinValue;
            return false;
        }
        cacheTime = new DateTime(ticks, DateTimeKind.Utc);
        return true;
    }
}

/// <summary>
/// Which bingo board a MostBingoLeaderboardPanel shows.
/// </summary>
public enum BingoLeaderboardType
{
    AllTimeMostBingos,
    WeeklyMostOnlineBingos
}
