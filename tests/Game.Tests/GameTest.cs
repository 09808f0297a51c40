using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game keeps static state, so its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, with its save folder in a new temporary directory and
/// script exceptions failing the test.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string save_dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        EngineHost.PersistentDataPath = save_dir;
        EngineHost.RethrowExceptions = true;
        StartGame();
    }

    /// <summary>
    /// Starts the program again as a new process would, so GameData loads once more.
    /// </summary>
    protected void StartGame()
    {
        typeof(GameData).GetField("isLoadData", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        GameData.SetAdCoinNum(0);
        GameData.SetBackMenu(false);
        GameData.SetGamePause(false);
        UnityEngine.Random.seed = 1;
        ExampleHost.Start();
    }

    /// <summary>
    /// Runs an example command, which must not fail.
    /// </summary>
    protected static string Run(string _line)
    {
        string output = ExampleHost.Run(_line);
        Assert.DoesNotContain("error:", output);
        return output;
    }

    /// <summary>
    /// From the main menu into level N, up to its first frame.
    /// </summary>
    protected static void EnterLevel(int _level)
    {
        Run("click btn_play");
        Run("click btn_level" + _level);
        Run("wait 0.1");
        Assert.Equal("Level" + _level, Application.loadedLevelName);
    }

    /// <summary>
    /// Enters level 1 and waits until the round hint is over and ShootMgr is READY.
    /// </summary>
    protected static void EnterLevelReady()
    {
        EnterLevel(1);
        Run("wait 2.5");
        Assert.Equal(ShootMgr.STATE_READY, ShootMgr.Instance.GetState());
    }

    public void Dispose()
    {
        if (Directory.Exists(save_dir))
        {
            Directory.Delete(save_dir, true);
        }
    }
}
