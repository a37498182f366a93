// The main screen (scene "Level"): HUD, chests, daily video, floating gift, other screens, level select, level info.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test boots from a save written by Level, then drives the main screen and the screens it
/// loads additively through Run commands.
/// </summary>
public class MainScreenTests : TestBase
{
    // 老玩家进入主界面; keys 把钥匙, 前 starred 关各 2 星, extra 为其他存档项
    void Level(int keys = 0, int starred = 0, string extra = "")
    {
        // Twelve level entries with escaped quotes because the list is stored as a JSON string
        // inside the save; e.g. starred 9 gives levels 1-9 two stars and 10-12 none.
        string beans = string.Join(",", Enumerable.Range(0, 12).Select(i => "{\\\"levelId\\\":" + (i + 1) + ",\\\"levelStar\\\":" + (i < starred ? 2 : 0) + ",\\\"isGetKey\\\":false}"));
        // Each save key holds an object with "i" for an int or "s" for a string; guideIndex 100
        // marks the guide done, and extra must begin with a comma.
        File.WriteAllText(savePath, "{\"guideIndex\":{\"i\":100},\"playerKeyNum\":{\"i\":" + keys + "},\"levelBean\":{\"s\":\"[" + beans + "]\"}" + extra + "}");
        Host.Boot();
        Run("call MenuControl click_play", "wait 3");
        // Unity's bool conversion: fails unless the main screen controller exists.
        Assert.True(LevelControl.instance);
    }

    static LevelControl L { get { return LevelControl.instance; } }
    /// <summary>
    /// Screens open additively, so this checks all loaded scenes, not only the active one.
    /// </summary>
    static bool Loaded(string scene) { return EngineHost.loadedScenes.Any(s => s.name == scene); }
    static float X(string name) { return Host.Find(name).transform.position.x; }

    [Fact]
    public void HudShowsStateAndGoldCountsUp()
    {
        Level(keys: 3);
        // Default 800 gold and five of five tickets; keys show out of 5.
        Assert.Equal("800", Text("t_playerGold"));
        Assert.Equal("3/5", Text("t_keyNum"));
        Assert.Equal("5/5", Text("t_endlessTicket"));
        Assert.Equal(LanguageMananger.getText("key_claim"), Text("t_adsCd"));
        Assert.True(L.b_sign.activeSelf);
        Run("call LevelControl click_getAdsReward", "wait 0.1", "call TipsControl click_closeGetRes");
        // Right after the reward the display is still counting up, so it sits strictly between 800
        // and 810 and reaches 810 within a second.
        int mid = int.Parse(Text("t_playerGold"));
        Assert.InRange(mid, 801, 809);
        Run("wait 1");
        Assert.Equal("810", Text("t_playerGold"));
        NoErrors();
    }

    [Fact]
    public void KeyChestGivesPropAndGoldAtAnimationEnd()
    {
        Level(keys: 5);
        // false opens the chest with keys; all 5 are spent at once.
        Run("call LevelControl click_getBaoxiang false", "wait 0.3");
        Assert.Equal("0/5", Text("t_keyNum"));
        Assert.True(L.p_getBoxRes.activeSelf);
        // Nothing granted yet: the reward waits for the animation's "end" event.
        Assert.Equal(0, GameBean.playerProp.Sum());
        Run("wait 0.3"); // "end" 事件在 0.5 s
        Assert.Equal(1, GameBean.playerProp.Sum());
        Assert.Equal(0, GameBean.playerProp[3]); // 分享道具概率为 0
        // 800 plus 30 from the chest.
        Assert.Equal(830, GameBean.playerGolds);
        Run("call LevelControl click_tapContuine");
        Assert.False(L.p_getBoxRes.activeSelf);
        NoErrors();
    }

    [Fact]
    public void FourKeysRefuseTheKeyChestButOpenTheFreeChestByVideo()
    {
        Level(keys: 4);
        Assert.True(L.b_freeBox.activeSelf);
        // Four keys are not enough: nothing opens and nothing is spent.
        Run("call LevelControl click_getBaoxiang false", "wait 1");
        Assert.False(L.p_getBoxRes.activeSelf);
        Assert.Equal(4, GameBean.playerKeyNum);
        Assert.Equal(800, GameBean.playerGolds);
        // true opens the free chest after one video; it also leaves 0 keys and hides the
        // free-chest button.
        Run("call LevelControl click_getBaoxiang true", "wait 1");
        Assert.Equal(1, PhoneSdk.Count("ShowVideo"));
        Assert.Equal(0, GameBean.playerKeyNum);
        Assert.False(L.b_freeBox.activeSelf);
        Assert.Equal(1, GameBean.playerProp.Sum());
        Assert.Equal(830, GameBean.playerGolds);
        // 没看完的视频(回调被清掉)不开箱, 之后用钥匙开箱只扣 5 把
        L.click_getBaoxiang(true);
        TRPlatform.cleanFinishWatchVideo();
        GameBean.playerKeyNum = 5;
        // Opening with keys then spends exactly the 5 given, leaving 0.
        Run("call LevelControl click_tapContuine", "wait 1", "call LevelControl click_getBaoxiang false", "wait 1");
        Assert.Equal(0, GameBean.playerKeyNum);
        NoErrors();
    }

    [Fact]
    public void DailyVideoGivesTenGoldAndTheRewardPanel()
    {
        Level();
        Run("call LevelControl click_getAdsReward", "wait 0.1");
        Assert.Equal(1, PhoneSdk.Count("ShowVideo"));
        // One video gives 10 gold, the reward panel and one counted watch.
        Assert.Equal(810, GameBean.playerGolds);
        Assert.Equal(LanguageMananger.getText("key_gold") + " x10", Text("t_getRes"));
        Assert.True(TipsControl.instance.p_getRes.activeSelf);
        Run("call TipsControl click_closeGetRes");
        Assert.False(TipsControl.instance.p_getRes.activeSelf);
        Assert.Equal(1, GameBean.adsWatchValues);
        NoErrors();
    }

    [Fact]
    public void FifthDailyVideoStartsThreeMinuteCountdown()
    {
        // Save with four watches already made and time_ad written as ticks for now.
        Level(extra: ",\"adsWatchValues\":{\"i\":4},\"time_ad\":{\"s\":\"" + DateTime.Now.Ticks + "\"}");
        Run("call LevelControl click_getAdsReward", "wait 0.1", "call TipsControl click_closeGetRes", "wait 2");
        // The fifth watch starts a 3:00 countdown; 2 s later it reads 02:5x and the mark is
        // hidden.
        Assert.Matches("^02:5[0-9]$", Text("t_adsCd"));
        Assert.False(L.i_pointAds.activeSelf);
        // During the countdown another click plays no video and gives no gold.
        Run("call LevelControl click_getAdsReward", "wait 0.1");
        Assert.Equal(1, PhoneSdk.Count("ShowVideo"));
        Assert.Equal(810, GameBean.playerGolds);
        NoErrors();
    }

    [Fact]
    public void FloatingGiftFliesStopsWhileOpenAndGivesPropByVideo()
    {
        Level();
        Transform b = L.b_adsFlyButton;
        // The gift button waits at x -640 and flies toward 640.
        Assert.Equal(-640, b.position.x);
        Run("wait 12");
        float x = b.position.x;
        Assert.True(x > -640 && x < 640);
        Run("call LevelControl click_showFlyPanel", "wait 2");
        Assert.True(L.p_flyAds.activeSelf);
        // Opening the panel freezes it, compared to 1 decimal place.
        Assert.Equal(x, b.position.x, 1);
        Run("call LevelControl click_closeFlyPanel", "wait 1");
        Assert.False(L.p_flyAds.activeSelf);
        // Closing resumes the flight: more than 40 units in one second.
        Assert.True(b.position.x > x + 40);
        Run("call LevelControl click_showFlyPanel", "call LevelControl click_getAdsFlyReward", "wait 0.1");
        Assert.Equal(1, GameBean.playerProp.Sum());
        Assert.True(TipsControl.instance.p_getRes.activeSelf);
        Assert.False(L.p_flyAds.activeSelf);
        // Claiming gives one prop, closes the panel and returns the button to the start.
        Assert.Equal(-640, b.position.x);
        NoErrors();
    }

    [Fact]
    public void OtherScreensOpenAndLeaderboardsGoToSdk()
    {
        Level();
        Run("call LevelControl click_openEndless", "call LevelControl click_showYangcheng", "call LevelControl click_showSetting",
            "call LevelControl click_openSign", "call LevelControl click_openAwheel", "call LevelControl click_showShop", "call LevelControl click_showLeaderboards", "wait 1");
        // Each click loads its screen additively beside Level; the shop is only a panel and
        // leaderboards only an SDK call.
        Assert.All(new[] { "Level", "Endless", "YangCheng", "Setting", "Sign", "Awheel" }, s => Assert.True(Loaded(s), s));
        Assert.True(MarketControl.instance.p_shop.activeSelf);
        Assert.Equal(1, PhoneSdk.Count("showLeaderboards"));
        NoErrors();
    }

    [Fact]
    public void LevelSelectOpensOnProgressPagePagesAndOpensLevelInfo()
    {
        Level(starred: 9);
        Run("call LevelControl openLevelInfor 1", "wait 1");
        // With nine levels done, progress is level 10, so page 1 is at x 0 and page 0 one page
        // width, 1080, to the left.
        Assert.Equal(0, X("view_list 1")); // 进度第 10 关在第二页
        Assert.Equal(-1080, X("view_list 0"));
        GameObject first = Host.Find("levelItem(Clone)");
        // The first item shows two stars and not the third.
        Assert.Equal(new[] { true, true, false }, Enumerable.Range(0, 3).Select(i => first.transform.Find("starList " + i).gameObject.activeSelf));
        Run("call LevelSelectControl OnClick_ViewLeftMove");
        // Mid-slide, page 0 lies between its two positions; it settles after 0.5 s.
        Assert.InRange(X("view_list 0"), -1079, -1);
        Run("wait 0.5");
        Assert.Equal(0, X("view_list 0"));
        Assert.Equal(1080, X("view_list 1"));
        // Dragging 300 to the left returns to page 1.
        Run("drag drag -300", "wait 0.5");
        Assert.Equal(0, X("view_list 1"));
        Run("button levelItem(Clone)#0", "wait 1");
        Assert.True(Loaded("LevelInfor"));
        // Level IDs are zero-based: item #0 is level 1.
        Assert.Equal(0, GameBean.currentLevelID);
        Run("call LevelInforControl click_closeLevelInfor", "call LevelSelectControl click_close", "wait 1");
        Assert.False(Loaded("LevelInfor") || Loaded("LevelSelect"));
        NoErrors();
    }

    [Fact]
    public void LockedLevelDoesNothingTrialLevelStartsAtOnce()
    {
        Level(starred: 9);
        // Item #10 is level 11, beyond progress: the click loads nothing and leaves the ID.
        Run("call LevelControl openLevelInfor 1", "wait 1", "button levelItem(Clone)#10", "wait 1");
        Assert.False(Loaded("LevelInfor"));
        Assert.False(Loaded("LoadingHUD"));
        Assert.Equal(0, GameBean.currentLevelID);
        // Item #9 is the progress level; it skips the info screen and loads straight into the
        // game.
        Run("button levelItem(Clone)#9", "wait 4");
        Assert.True(Loaded("Game"));
        Assert.False(Loaded("LevelInfor"));
        Assert.Equal(9, GameBean.currentLevelID);
        NoErrors();
    }

    [Fact]
    public void LevelInfoPropsRandomPropAndPlay()
    {
        // Level 1 has two stars and one prop 0 is owned.
        Level(starred: 1, extra: ",\"playerProp0\":{\"i\":1}");
        Run("call LevelControl openLevelInfor 1", "wait 1", "button levelItem(Clone)#0", "wait 1");
        Assert.Equal(LanguageMananger.getText("level").Replace("~", "1"), Text("t_levelInfor"));
        Assert.True(LevelInforControl.instance.starsList[1].activeSelf && !LevelInforControl.instance.starsList[2].activeSelf);
        Run("call SelectProp0 click_select");
        // The owned prop toggles on and off together with its mark.
        Assert.True(GameHUDControl.prop_select[0] && Host.Find("i_select"));
        Run("call SelectProp0 click_select");
        Assert.False(GameHUDControl.prop_select[0]);
        Run("call SelectProp1 click_select");
        Assert.False(GameHUDControl.prop_select[1]);
        // Unowned prop 1 stays unselected; the buy panel opens instead.
        Assert.True(MarketControl.instance.p_buyProp.activeSelf);
        Run("call MarketControl click_closeBuyProp", "call LevelInforControl click_getRandomProp", "wait 0.1");
        // The random prop adds one to the owned one.
        Assert.Equal(2, GameBean.playerProp.Sum());
        Assert.True(TipsControl.instance.p_getRes.activeSelf);
        Run("call TipsControl click_closeGetRes", "call SelectProp0 click_select", "call LevelInforControl click_playGame");
        Assert.True(Loaded("LoadingHUD"));
        Run("wait 4");
        Assert.True(Loaded("Game"));
        // The selection carries over into the Game scene.
        Assert.True(GameHUDControl.prop_select[0]);
        NoErrors();
    }
}
