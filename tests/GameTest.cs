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
        Directory.CreateDirectory(DataPath);
        Environment.SetEnvironmentVariable("BINGO_DATA_PATH", DataPath);
        Player.Reset();
        BradaVik.Utility.PlatformHelper = new PlatformHelper();
        Player.Start();
        ForgetLastRun();
    }

    /// <summary>What the game keeps in memory for the rest of a run: the settings cache, the local player, the back target, the counted launch.</summary>
    protected static void ForgetLastRun()
    {
        var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static;
        ((System.Collections.IDictionary)typeof(ValviTix.ApplicationModel.GameManager).GetField("SettingCache", flags).GetValue(null)).Clear();
        typeof(ValviTix.Services.ZALRADEXPlayer).GetField("sharedInstance", flags).SetValue(null, null);
        SceneBase.NavigateBackTarget = null;
        MainMenuScene.launchCountIncremented = false;
    }

    /// <summary>What the game prints from now on (Debug.Log, the URLs it opens, the sounds it plays).</summary>
    protected static StringWriter CaptureOutput()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        return output;
    }

    /// <summary>Starts the game as the player does and waits on the main menu.</summary>
    protected static void StartAtMainMenu()
    {
        Player.LoadScene("Loading");
        Player.RunSeconds(2);
    }

    public virtual void Dispose()
    {
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        Player.Reset();
        Directory.Delete(DataPath, true);
    }
}
