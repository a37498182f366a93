// Shared test set-up: every test plays a fresh player (its own save file) through the example's host.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test instance gets its own temp save file, named by a fresh GUID in "N" form (32 hex
/// digits, no hyphens). The constructor points PLAYERPREFS_PATH at that file. Dispose clears the
/// channel and deletes the file. Tests run one at a time because the environment variable and
/// static fields such as PhoneSdk.channel are shared by the whole process.
/// </summary>
public abstract class TestBase : IDisposable
{
    protected readonly string savePath = Path.Combine(Path.GetTempPath(), "marble-test-" + Guid.NewGuid().ToString("N") + ".json");

    protected TestBase(string channel = "")
    {
        // This must be set before Host.Boot so that the game loads and saves through this file.
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", savePath);
        PhoneSdk.channel = channel;
    }

    // 老玩家: 教程已完成, 直接进入 Lobby
    protected void BootReturningPlayer()
    {
        // The JSON is written before Boot so that the loader reads guideIndex 100 and skips the
        // tutorial.
        File.WriteAllText(savePath, "{\"guideIndex\":{\"i\":100}}");
        Host.Boot();
    }

    // 老玩家进入主界面
    protected void MainScreen()
    {
        BootReturningPlayer();
        // The one-second wait gives the main screen time to load before the helper returns.
        Run("call MenuControl click_play", "wait 1");
    }

    // 主界面 → 第 1 关信息
    protected static void OpenLevel1() { Run("call LevelControl openLevelInfor 1", "wait 1", "button levelItem(Clone)#0", "wait 1"); }

    // 主界面 → 第 1 关信息(在那里执行 atInfo) → 开始, 球链滚入
    protected static void PlayLevel1(params string[] atInfo)
    {
        OpenLevel1();
        Run(atInfo);
        // Four seconds lets the ball chain roll in before the active scene and Player_off are
        // checked.
        Run("call LevelInforControl click_playGame", "wait 4");
        Assert.Equal("Game", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(0, UnityEngine.Object.FindObjectOfType<ControlOfPl>().Player_off);
    }

    protected static string Text(string name) { return Host.Find(name).GetComponent<UnityEngine.UI.Text>().text; }

    /// <summary>
    /// Host.Run is called on each line in order as string.Join enumerates the query. The outputs
    /// are joined with newlines.
    /// </summary>
    protected static string Run(params string[] lines) { return string.Join("\n", lines.Select(Host.Run)); }

    protected static void NoErrors() { Assert.Empty(EngineHost.errors); }

    public void Dispose()
    {
        PhoneSdk.channel = "";
        if (File.Exists(savePath)) File.Delete(savePath);
    }
}
