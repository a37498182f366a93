// Shared test set-up: every test plays a fresh player (its own save file) through the example's host.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class TestBase : IDisposable
{
    protected readonly string savePath = Path.Combine(Path.GetTempPath(), "marble-test-" + Guid.NewGuid().ToString("N") + ".json");

    protected TestBase(string channel = "")
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", savePath);
        PhoneSdk.channel = channel;
    }

    // 新玩家: 教程已完成时直接进入 Lobby
    protected void BootReturningPlayer()
    {
        File.WriteAllText(savePath, "{\"guideIndex\":{\"i\":100}}");
        Host.Boot();
    }

    protected static string Run(params string[] lines) { return string.Join("\n", lines.Select(Host.Run)); }

    protected static void NoErrors() { Assert.Empty(EngineHost.errors); }

    public void Dispose()
    {
        PhoneSdk.channel = "";
        if (File.Exists(savePath)) File.Delete(savePath);
    }
}
