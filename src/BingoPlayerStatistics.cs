/*
 * Keeps each PlayerStat in PlayerPrefs under the prefix plus the stat's name, with counters as
 * ints and dates as UTC ticks written as invariant-culture strings. Every write ends in Changed,
 * which saves PlayerPrefs and sets LastUpdated to the real time since startup, so a new
 * LastUpdated value marks a change.
 */
using System;
using System.Globalization;
using UnityEngine;
using ValviTix.Bingo.BingoData;

/// <summary>
/// The player's bingo statistics, kept in PlayerPrefs: counts as ints, dates as UTC ticks.
/// LastUpdated changes whenever a statistic does.
/// </summary>
public class BingoPlayerStatistics : ZALRADEXSingleton<BingoPlayerStatistics>
{
    private const string KeyPrefix = "BingoPlayerStatistics-";

    public float LastUpdated { get; private set; }

    private static string Key(PlayerStat stat)
    {
        return KeyPrefix + stat;
    }

    public bool IsStatExists(PlayerStat stat)
    {
        return PlayerPrefs.HasKey(Key(stat));
    }

    public int GetStat(PlayerStat stat, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(Key(stat), defaultValue);
    }

    public T GetStat<T>(PlayerStat stat)
    {
        // Reads the stored int and converts it to T; for example, a stored 3 read as float gives
        // 3f.
        return (T)Convert.ChangeType(GetStat(stat), typeof(T), CultureInfo.InvariantCulture);
    }

    public void Add(PlayerStat stat, int amount)
    {
        // Reads the current value and then writes the sum: a CoinEarned of 40 plus 25 stores 65.
        PlayerPrefs.SetInt(Key(stat), GetStat(stat) + amount);
        Changed();
    }

    public void SetDate(PlayerStat stat, DateTime utcDate)
    {
        PlayerPrefs.SetString(Key(stat), utcDate.Ticks.ToString(CultureInfo.InvariantCulture));
        Changed();
    }

    public void UpdateStatForCurrencyEarned(Currency currency, int amount)
    {
        // Ticket and any other currency record nothing.
        switch (currency)
        {
            case Currency.Coin:
                Add(PlayerStat.CoinEarned, amount);
                break;
            case Currency.XP:
                Add(PlayerStat.XPEarned, amount);
                break;
        }
    }

    public void ResetAllStats()
    {
        // Deletes the key of every PlayerStat value, then saves once.
        foreach (PlayerStat stat in Enum.GetValues(typeof(PlayerStat)))
        {
            PlayerPrefs.DeleteKey(Key(stat));
        }
        Changed();
    }

    private void Changed()
    {
        PlayerPrefs.Save();
        LastUpdated = Time.realtimeSinceStartup;
    }
}
