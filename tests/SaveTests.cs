// Saves (restart, new day), localisation.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests restart the app between steps, editing the save file in between, and compare game state
/// across the restarts.
/// </summary>
public class SaveTests : TestBase
{
    // the app is killed (it saves on exit), the save file edited
    void KillAndEditSave(params (string key, JsonNode value)[] changes)
    {
        // Errors so far are checked before the app is reset.
        NoErrors();
        EngineHost.Reset();
        JsonObject save = JsonNode.Parse(File.ReadAllText(savePath)).AsObject();
        foreach ((string key, JsonNode value) in changes)
        {
            // Values are wrapped as the save stores them: strings under "s", anything else under
            // "i"; e.g. ("pigGolds", 40) becomes {"i":40}.
            save[key] = new JsonObject { [value.GetValueKind() == System.Text.Json.JsonValueKind.String ? "s" : "i"] = value };
        }
        File.WriteAllText(savePath, save.ToJsonString());
    }

    /// <summary>
    /// Snapshot as strings: the first seven entries change through play, the last three
    /// (playerGems, endlessEnterTicket, PigMananger) only through the save edit.
    /// </summary>
    static string[] State()
    {
        return new[]
        {
            GameBean.playerGolds + "", GameBean.playerKeyNum + "", string.Join(",", GameBean.playerProp),
            string.Join(",", GameBean.levelBeanList.Select(l => l.levelStar)), string.Join(",", GameBean.skin_state_p),
            string.Join(",", GameBean.skillLv) + "/" + GameBean.skill_select_index, GameBean.isMusicOn + "",
            GameBean.playerGems + "", GameBean.endlessEnterTicket + "", PigMananger.pigLevel + "/" + PigMananger.pigGolds,
        };
    }

    [Fact]
    public void ProgressSurvivesRestart()
    {
        BootReturningPlayer();
        KillAndEditSave(("playerGems", 7), ("endlessEnterTicket", 2), ("pigLevel", 1), ("pigGolds", 40));
        Host.Boot();
        string[] start = State();
        // The script changes each of the first seven: a skill upgrade and choice, a bought prop, a
        // bought and selected skin, music off in the pause panel, and a won level 1 that also pays
        // gold and keys.
        Run("call MenuControl click_play", "call LevelControl click_showYangcheng", "wait 0.1", "call YangChengControl upgrade 0",
            "call YangChengControl selectSkill 1", "call YangChengControl click_close",
            "call MarketControl showBuyProp 0", "call MarketControl buyProp false", "call TipsControl click_closeGetRes", "call MarketControl click_closeBuyProp",
            "call LevelControl click_showShop", "button toggle_skin", "call paitai_1 buySkin", "call paitai_1 SelectSkin", "call MarketControl click_closeShop",
            "call LevelControl openLevelInfor 1", "wait 0.1", "button levelItem(Clone)#0", "wait 0.1", "call LevelInforControl click_playGame", "wait 3",
            "call GameHUDControl showPause", "button toggle_music", "call GameHUDControl click_closePause", "call GameHUDControl debug_toWin", "wait 6");
        string[] played = State();
        // Every played value differs from its starting one.
        Assert.All(Enumerable.Range(0, 7), i => Assert.NotEqual(start[i], played[i]));
        Assert.Equal(new[] { "7", "2", "1/40" }, played.Skip(7));
        NoErrors();
        // Restart with no edit: everything comes back as played.
        Host.Boot();
        Assert.Equal(played, State());
        NoErrors();
    }

    [Fact]
    public void NewDayResetsDailyCounters()
    {
        MainScreen();
        Run("call LevelControl click_getAdsReward", "wait 0.1", "call TipsControl click_closeGetRes");
        // Today's sign-in, ticket and counter values, with signTime as ticks for now.
        KillAndEditSave(("isSignToDay", 1), ("signTime", DateTime.Now.Ticks + ""), ("endlessEnterTicket", 1), ("endlessGetEnterTicket", 0), ("clickShopTodayCount", 3), ("adsAwheelCount", 2));
        Func<string> daily = () => string.Join(",", GameBean.adsWatchValues, GameBean.isSignToDay, GameBean.endlessEnterTicket,
            GameBean.endlessGetEnterTicket, GameBean.clickShopTodayCount, GameBean.adsAwheelCount);
        Host.Boot();
        // Same day: every counter is kept, including the one ad watched.
        Assert.Equal("1,1,1,0,3,2", daily());
        string yesterday = DateTime.Now.AddDays(-1).Ticks + "";
        // Moving both stored times a day back makes the next boot a new day.
        KillAndEditSave(("time_ad", yesterday), ("signTime", yesterday));
        Host.Boot();
        // Ads and sign-in drop to 0, both ticket counts refill to their maxima, shop and wheel
        // counts reset.
        Assert.Equal("0,0," + GameBean.endlessEnterTicketMax + "," + GameBean.endlessGetEnterTicketMax + ",0,0", daily());
        Host.Boot(); // 新一天的门票已存盘
        Assert.Equal((GameBean.endlessEnterTicketMax, GameBean.endlessGetEnterTicketMax), (GameBean.endlessEnterTicket, GameBean.endlessGetEnterTicket));
        Run("call MenuControl click_play");
        Assert.Equal("5/5", Text("t_endlessTicket"));
        Host.Find("b_sign"); // the sign-in button is back
        NoErrors();
    }

    [Fact]
    public void TextsComeFromSavedLanguage()
    {
        BootReturningPlayer();
        string[] open = { "call MenuControl click_play", "call LevelControl openLevelInfor 1", "wait 0.1", "button levelItem(Clone)#0", "wait 0.1" };
        Run(open);
        Assert.Equal(new[] { "第1关", "领取" }, new[] { Text("t_levelInfor"), Text("t_adsCd") });
        // The language is stored as its enum value's int.
        KillAndEditSave(("gameLanguage", (int)Language.english));
        Host.Boot();
        Run(open);
        Assert.Equal(new[] { "Level 1", "Claim" }, new[] { Text("t_levelInfor"), Text("t_adsCd") });
        NoErrors();
    }
}
