// The tutorial, played through the host by a new player.
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class TutorialTests : TestBase
{
    // 每行命令后的引导步骤(GuideManange.guideIndex), -1 = 随机球色, 不检查
    static readonly (string line, int step)[] tutorial =
    {
        ("wait 1", 0), ("call GuideControl next", 1), ("tap -4 10.5", 2), ("wait 2", 3), ("tap 0 -4", 4), ("wait 2", 5),
        ("call GuideControl clickBackToSkill", 6), ("call GuideControl backStep", 5), ("call GuideControl clickBackToSkill", 6),
        ("call GuideControl clickBackToSkill", 7), ("call GuideControl clickBackToSkill", 8),
        ("wait 1.5", 9), ("call GameHUDControl click_timeBack", 10), ("wait 20", 10),
        // 教程中道具免费: 消掉一种颜色, 剩下的同色球射击消完 -> 胜利 -> 关卡信息
        ("call GameHUDControl click_DestroySameColorBall", 10), ("wait 2", -1), ("tap -4 10.5", -1), ("wait 1", -1), ("tap -4 10.5", -1), ("wait 2", 12),
        ("call GuideControl clickBack", 13), ("call GuideControl clickBack", 14), ("call GuideControl clickBack", 15),
        ("call SelectProp0 click_select", 16), ("call LevelInforControl click_playGame", 17),
    };

    [Fact]
    public void NewPlayerPlaysTheTutorialToItsSavedEndThenStartsInLobby()
    {
        Host.Boot();
        GuideControl g = GuideControl.instance;
        // After each command the tutorial's guide index must match the expected step. Entries
        // marked -1 skip only this index check.
        foreach ((string line, int step) in tutorial)
        {
            Host.Run(line);
            // The failure message shows the command and the index actually reached.
            if (step >= 0) Assert.True(step == GuideManange.guideIndex, line + " -> " + GuideManange.guideIndex);
            // 手指指向发射点(guide_1)与发射器(guide_3)
            if (step == 1 || step == 3) Assert.Equal((step == 1 ? g.guide_1 : g.guide_3).position, g.i_finger.transform.position);
            if (step == 12) Assert.Contains(EngineHost.loadedScenes, s => s.name == "LevelInfor");
        }
        Assert.False(GuideManange.isDoGuide);
        // The expected text is matched as a literal, so the save must hold exactly this JSON,
        // without spaces.
        Assert.Contains("\"guideIndex\":{\"i\":17}", File.ReadAllText(savePath));
        // After the tutorial's last click starts the level, eight seconds lets the Game scene
        // become active.
        Host.Run("wait 8");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        NoErrors();
        // Booting again reads the same save file. Index 17 now counts as a finished tutorial, so
        // the player starts in the Lobby.
        Host.Boot();
        Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
    }

    // 发射那一步的对话显示完后, 点击背景进入下一步
    [Fact]
    public void ClickOnTheBackgroundAtTheShootStepGoesOn()
    {
        Host.Boot();
        // The clickBack comes after next, at the shoot step, and moves the index on to guide_3.
        Run("wait 1", "call GuideControl next", "call GuideControl clickBack");
        Assert.Equal((int)GuideIndex.guide_3, GuideManange.guideIndex);
        NoErrors();
    }

    // 教程做到一半(第一步之后)重启: 不再进教程, 记为完成
    [Fact]
    public void StartWithTutorialLeftAfterFirstStepSkipsIt()
    {
        // A save index of 5 means the tutorial was left after its first step. Booting goes to the
        // Lobby and stores 100 in its place.
        File.WriteAllText(savePath, "{\"guideIndex\":{\"i\":5}}");
        Host.Boot();
        Assert.Equal("Lobby", SceneManager.GetActiveScene().name);
        Assert.Equal(100, PlayerPrefs.GetInt("guideIndex"));
        NoErrors();
    }
}
