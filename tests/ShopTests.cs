// Cloud save, reminders, endless select and free tickets, shop and paid packs, skins, skills.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Tests for cloud save, reminders, endless selection, shop and billing; SDK results are fed in
/// through "sdk" commands or Paid, and requests are read back from PhoneSdk.
/// </summary>
public class ShopTests : TestBase
{
    static string Tip(string key) { return LanguageMananger.getText(key); }

    // 计费 SDK 的支付回调: 只有测试自己发送
    static void Paid(string info) { Host.Find("TRPlatform").SendMessage("onPurchaseItemComplete", info); }

    /// <summary>
    /// Opens the endless screen, waits for it to load, then runs the given commands.
    /// </summary>
    void Endless(params string[] then) { Run("call LevelControl click_openEndless", "wait 0.5"); Run(then); }

    [Fact]
    public void CloudSaveRestoresAnotherSaveAndShowsTips()
    {
        MainScreen();
        // Distinct values in several save areas, captured as the JSON a cloud save would hold.
        GameBean.playerGolds = 4321;
        GameBean.playerProp[2] = 7;
        GameBean.endlessStarCollect[1] = 3;
        GameBean.skin_state_p = new[] { 1, 2, 0 };
        GameBean.skillLv[0] = 2;
        GameBean.isAdState = 1;
        GameBean.signDay = 4;
        GuideManange.guideIndex = 17;
        string json = GameBean.getLocalSaveValue();
        // Deleting the save makes the next MainScreen a new player, as prop[2] at 0 shows.
        File.Delete(savePath);
        MainScreen();
        Assert.Equal(0, GameBean.playerProp[2]);
        // Simulated SDK replies, each showing its own tip.
        Run("call LevelControl click_showSetting", "wait 0.5", "sdk GooglePlaySaveControl OnSnapshotLoadedErr");
        Assert.Equal(Tip("key_cloudLoadErr"), Text("t_tips"));
        Run("sdk GooglePlaySaveControl OnSnapshotSaved");
        Assert.Equal(Tip("key_cloudSaveDone"), Text("t_tips"));
        // A finished save closes the cloud panel; it is reopened so the load can be seen closing
        // it too.
        Assert.False(SettingControl.instance.p_cloud.activeSelf);
        SettingControl.instance.p_cloud.SetActive(true);
        Run("sdk GooglePlaySaveControl OnSnapshotLoaded " + json);
        Assert.Equal(Tip("key_cloudLoadDone"), Text("t_tips"));
        Assert.False(SettingControl.instance.p_cloud.activeSelf);
        Assert.Equal(17, PlayerPrefs.GetInt("guideIndex")); // 引导进度已存盘(启动时 >1 记为完成)
        Host.Boot(); // 已存盘
        // Every edited value survives the restart.
        Assert.Equal((4321, 7, 3, 2, 2), (GameBean.playerGolds, GameBean.playerProp[2], GameBean.endlessStarCollect[1], GameBean.skin_state_p[1], GameBean.skillLv[0]));
        Assert.Equal((1, 4), (GameBean.isAdState, GameBean.signDay));
        NoErrors();
        // 没有界面监听更新事件时(Lobby)恢复, 也要存盘
        Run("sdk GooglePlaySaveControl OnSnapshotLoaded " + json.Replace("4321", "1234"));
        Host.Boot();
        Assert.Equal(1234, GameBean.playerGolds);
    }

    [Fact]
    public void BackgroundSchedulesRemindersAndForegroundCancelsThem()
    {
        MainScreen();
        Run("background");
        // Going to the background queues at least reminders 2-5, all in the future.
        Assert.Subset(LocalNotification.scheduled.Select(n => n.id).ToHashSet(), new[] { 2, 3, 4, 5 }.ToHashSet());
        Assert.All(LocalNotification.scheduled, n => Assert.True(n.delay > TimeSpan.Zero));
        Run("foreground");
        // Returning to the foreground cancels every one of them.
        Assert.Empty(LocalNotification.scheduled);
    }

    [Fact]
    public void EndlessMapsShowStarsLocksPreviewAndPlaySpendsATicket()
    {
        MainScreen();
        GameBean.endlessStarCollect = new[] { 3, 1, 0 }; // 共 4 星: 第 2 张图(需 3 星)已解锁, 第 3 张(需 6 星)未解锁
        Endless("call \"endlessItem(Clone)#1\" click_select");
        // 4 stars of 15, out of three maps.
        Assert.Equal("4/15", Text("t_endlessStar"));
        Transform[] items = EndlessControl.instance.GetComponentsInChildren<EndlessItemControl>().Select(i => i.transform).ToArray();
        // Active star icons per map item: 3, 1, 0.
        Assert.Equal(new[] { 3, 1, 0 }, items.Select(i => i.Cast<Transform>().Count(c => c.name.StartsWith("i_starList") && c.gameObject.activeSelf)));
        Assert.Equal(new[] { false, false, true }, items.Select(i => i.Find("i_lock").gameObject.activeSelf));
        EndlessControl ec = EndlessControl.instance;
        // Selecting map 1 shows its mini map, its one star and its name.
        Assert.Equal(ec.miniMapList[1], ec.i_miniMap.sprite);
        Assert.Equal(1, ec.i_starList.Count(s => s.activeSelf));
        Assert.Equal(Tip("key_endlessName_2"), Text("t_endlessName"));
        Assert.Contains("3", Text("t_unlockNeed"));
        Run("button b_play", "wait 3");
        // Playing spends a ticket and starts map 1 in endless mode.
        Assert.Equal((4, 1, GameMode.Endless), (GameBean.endlessEnterTicket, GameBean.currentLevelID, GameBean.selectGameMode));
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        NoErrors();
    }

    [Fact]
    public void LockedEndlessMapCannotBePlayed()
    {
        MainScreen();
        Endless("call \"endlessItem(Clone)#2\" click_select");
        Assert.True(EndlessControl.instance.view_lock.activeSelf);
        Assert.False(EndlessControl.instance.view_unlock.activeSelf); // 开始按钮在 view_unlock 里
        // The third map needs 6 stars; "~" in the tip is replaced by "6 ".
        Assert.Equal(Tip("key_sceneUnlockNeed").Replace("~", "6 "), Text("t_unlockNeed"));
    }

    [Fact]
    public void NoTicketOpensFreeTicketsAndAVideoGivesFive()
    {
        MainScreen();
        GameBean.endlessEnterTicket = 0;
        GameBean.endlessGetEnterTicket = 2;
        Endless("button b_play");
        // No ticket: play opens the free-ticket panel showing 2 left.
        Assert.True(MarketControl.instance.p_freeEndless.activeSelf);
        Assert.Equal(Tip("key_endlessFreeNum") + 2, Text("t_getFreeNum"));
        Run("call MarketControl click_getFreeEndless", "wait 0.1");
        Assert.Equal(1, PhoneSdk.Count("ShowVideo"));
        // One video refills tickets to 5 and uses one free refill.
        Assert.Equal((5, 1), (GameBean.endlessEnterTicket, GameBean.endlessGetEnterTicket));
        Assert.Equal(Tip("key_endlessFreeNum") + 1, Text("t_getFreeNum"));
        Assert.Equal("5/5", Text("t_endlessTicket"));
        NoErrors();
    }

    [Fact]
    public void NoFreeTicketsLeftShowsATipAndNoVideo()
    {
        MainScreen();
        GameBean.endlessEnterTicket = 0;
        GameBean.endlessGetEnterTicket = 0;
        Endless("button b_play", "call MarketControl click_getFreeEndless", "wait 0.1");
        // No refills left: a tip, no video and still no tickets.
        Assert.Equal(Tip("key_noNum"), Text("t_tips"));
        Assert.Equal(0, PhoneSdk.Count("ShowVideo"));
        Assert.Equal(0, GameBean.endlessEnterTicket);
    }

    [Fact]
    public void ShopTabsNoAdsMarkAndPropsForGold()
    {
        MainScreen();
        int gold = GameBean.playerGolds;
        MarketControl m = MarketControl.instance;
        Run("call LevelControl click_showShop");
        // The shop opens on the paid tab, showing the no-ads mark.
        Assert.True(m.p_purchase.activeSelf && m.i_item_ads_1.activeSelf);
        Run("button toggle_prop");
        Assert.True(m.p_prop.activeSelf && !m.p_purchase.activeSelf && !m.toggle_purchase.isOn);
        // Gold buys: prop 0 x3 for 150 and prop 3 for 80.
        Run("call \"iap_prop_0 x3\" buy", "call iap_prop_3 buy", "button toggle_skin");
        Assert.True(m.p_skin.activeSelf && !m.p_prop.activeSelf);
        // Outside the shop, buyProp true on prop 4 buys three for 200.
        Run("call MarketControl click_closeShop", "call MarketControl showBuyProp 4", "call MarketControl buyProp true");
        // Owned props by index: 3 of prop 0, 1 of prop 3, 3 of prop 4.
        Assert.Equal(new[] { 3, 0, 0, 1, 3, 0 }, GameBean.playerProp);
        Assert.Equal(gold - 150 - 80 - 200, GameBean.playerGolds);
        Assert.Equal(Tip("key_prop_name_5") + " x3", Text("t_getRes"));
        NoErrors();
    }

    [Fact]
    public void TooLittleGoldOpensTheShop()
    {
        MainScreen();
        GameBean.playerGolds = 10;
        MarketControl m = MarketControl.instance;
        // With 10 gold each attempt (prop, shop prop, skin, skill upgrade) sends the player to the
        // shop's paid tab instead.
        Run("call MarketControl showBuyProp 0", "call MarketControl buyProp false");
        Assert.True(m.p_shop.activeSelf && m.p_purchase.activeSelf);
        Run("button toggle_prop", "call iap_prop_0 buy");
        Assert.True(m.p_purchase.activeSelf);
        Run("button toggle_skin", "call paitai_1 buySkin");
        Assert.True(m.p_purchase.activeSelf);
        Run("call MarketControl click_closeShop", "call LevelControl click_showYangcheng", "wait 0.5", "call YangChengControl upgrade 0");
        Assert.True(m.p_shop.activeSelf);
        // Nothing was bought and no gold was spent.
        Assert.Equal((10, 0, 0, 0), (GameBean.playerGolds, GameBean.playerProp[0], GameBean.skin_state_p[1], GameBean.skillLv[0]));
    }

    [Fact]
    public void PaidPacksAskBillingAndOnlyTheCallbackGrants()
    {
        MainScreen();
        int gold = GameBean.playerGolds;
        Run("call LevelControl click_showShop", "call iap_golds_0 buy", "call iap_libao_1 buy", "wait 1");
        // Each buy only sends a request to billing; gold stays unchanged until a callback.
        Assert.Equal(2, PhoneSdk.purchases.Count);
        Assert.Contains("\"iap_golds_0\"", PhoneSdk.purchases[0]);
        Assert.Equal(gold, GameBean.playerGolds);
        // Callback text is "result,productId"; a leading 0 grants, the 1 in the next test does
        // not.
        Paid("0,iap_golds_0");
        Paid("0,iap_libao_1");
        // 500 from the gold pack and 300 from the bundle, which also gives one of each of the six
        // props.
        Assert.Equal(gold + 500 + 300, GameBean.playerGolds);
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 1 }, GameBean.playerProp);
        Paid("0,iap_ads");
        // The no-ads purchase sets isAdState and hides the mark.
        Assert.Equal(1, GameBean.isAdState);
        Assert.False(MarketControl.instance.i_item_ads_1.activeSelf);
        Run("sdk TRPlatform onFinishOffer 100");
        // The offer reward adds 100: 900 in all.
        Assert.Equal(gold + 900, GameBean.playerGolds);
        NoErrors();
    }

    [Fact]
    public void BillingStaysUnpaidWithoutASuccessfulCallback()
    {
        MainScreen();
        int gold = GameBean.playerGolds;
        Run("call LevelControl click_showShop");
        string[] packs = { "iap_ads", "iap_golds_0", "iap_golds_1", "iap_golds_2", "iap_golds_3", "iap_libao_1", "iap_libao_2" };
        // Every pack asks billing once.
        Run(packs.Select(p => "call " + p + " buy").ToArray());
        // 控制台不能送出支付成功回调
        Assert.All(new[] { Host.Run("sdk TRPlatform onPurchaseItemComplete 0,iap_golds_0"), Host.Run("call TRPlatform onPurchaseItemComplete 0,iap_golds_1"),
            Host.Run("call SdkControl successCallBack 0 iap_golds_0") }, r => Assert.StartsWith("refused", r));
        // A result of 1 grants nothing.
        Paid("1,iap_golds_3");
        Run("wait 5");
        Assert.Equal(packs.Length, PhoneSdk.purchases.Count);
        // After 5 s there is still no gold, prop, no-ads or vip.
        Assert.Equal((gold, 0, 0, 0), (GameBean.playerGolds, GameBean.playerProp.Sum(), GameBean.isAdState, GameBean.isVip));
    }

    [Fact]
    public void SkinsBoughtWithGoldAreSelectedAndShownInTheGame()
    {
        MainScreen();
        GameBean.playerGolds = 2000;
        Run("call LevelControl click_showShop", "button toggle_skin", "call paitai_1 buySkin", "call dongkou_2 buySkin");
        // Buying sets state 1 for each skin.
        Assert.Equal((1, 1), (GameBean.skin_state_p[1], GameBean.skin_state_d[2]));
        int spent = 2000 - GameBean.playerGolds;
        Run("call paitai_1 SelectSkin", "call dongkou_2 SelectSkin", "call MarketControl click_closeShop");
        // Selected skins hold 2, and the default at index 0 drops to 1.
        Assert.Equal(new[] { 1, 2, 0 }, GameBean.skin_state_p);
        Assert.Equal(new[] { 1, 0, 2 }, GameBean.skin_state_d);
        // Gold spent equals the two skins' prices from their SkinData.
        Assert.True(spent > 0 && spent == Resources.Load<SkinData>("Skin/paitai_1").price + Resources.Load<SkinData>("Skin/dongkou_2").price);
        PlayLevel1();
        // Only the selected turret model is active on the player base.
        Assert.Equal(new[] { "Turret 1" }, Host.Find("Player_base").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));
        // The finish base shows the selected hole sprite, index 2.
        Assert.Equal(GameHUDControl.instance.spx_dongkou_list[2], Host.Find("Finish Base").GetComponent<SpriteRenderer>().sprite);
        NoErrors();
    }

    [Fact]
    public void SkillsSelectUpgradeToMaxAndChangeTheGame()
    {
        MainScreen();
        GameBean.playerGolds = 2000;
        Run("call LevelControl click_showYangcheng", "wait 0.5", "call YangChengControl selectSkill 1");
        Run("call YangChengControl upgrade 1", "call YangChengControl upgrade 1", "call YangChengControl upgrade 1");
        YangChengControl yc = GameObject.FindObjectOfType<YangChengControl>();
        // Only skill 1 is selected.
        Assert.Equal(new[] { false, true, false }, yc.obj_select.Select(o => o.activeSelf));
        // Three upgrades take it to level 3 for 1400 gold.
        Assert.Equal((3, 600), (GameBean.skillLv[1], GameBean.playerGolds));
        // Level 3 is the top for skill 1: its upgrade button hides and the max mark shows.
        Assert.Equal(new[] { true, false, true }, yc.b_upgrade.Select(o => o.activeSelf));
        Assert.Equal(new[] { false, true, false }, yc.i_max.Select(o => o.activeSelf));
        PlayLevel1();
        Assert.Equal(14, GameHUDControl.instance.Score_OneBall); // 12 +20%
        Host.Boot();
        Run("call MenuControl click_play", "wait 0.5", "call LevelControl click_showYangcheng", "wait 0.5", "call YangChengControl selectSkill 2");
        PlayLevel1();
        // Choosing skill 2 instead drops the bonus, so scoring is back to 12.
        Assert.Equal(12, GameHUDControl.instance.Score_OneBall);
        ControlOfLine line = GameObject.FindObjectOfType<ControlOfLine>();
        // Skill 2 makes base and end speed 95% of level 1's values.
        Assert.Equal(GameData.instance.levelData[0].BaseSpeed * 0.95f, line.saveBaseSpeed, 4);
        Assert.Equal(GameData.instance.levelData[0].EndSpeed * 0.95f, line.EndSpeed, 4);
        NoErrors();
    }
}
