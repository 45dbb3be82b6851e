using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets a fresh player and its own data folder.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "bingo-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("BINGO_DATA_PATH", DataPath);
        Player.Reset();
        Player.Start();
    }

    /// <summary>Starts the game as the player does and waits on the main menu.</summary>
    protected static void StartAtMainMenu()
    {
        Player.LoadScene("Loading");
        Player.RunSeconds(2);
    }

    public void Dispose()
    {
        Player.Reset();
        Directory.Delete(DataPath, true);
    }
}
