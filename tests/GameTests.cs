// The game scene: play, win, lose and revive, props, pause, endless run, debug buttons, road; the shot rules.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test drives the game through console commands passed to Run and waits in game time, then
/// checks HUD objects, the chain on the first line and the saved GameBean values; the helpers below
/// read the live scene on every call.
/// </summary>
public class GameTests : TestBase
{
    /// <summary>
    /// Looked up again on every access, so it finds the new ControlOfPl after a scene reload such
    /// as moving to level 2; each use costs a scene search.
    /// </summary>
    static ControlOfPl Cop => UnityEngine.Object.FindObjectOfType<ControlOfPl>();
    static ControlOfLine Line => Cop.SetOfLines[0];
    static GameHUDControl Hud => GameHUDControl.instance;
    /// <summary>
    /// Distance still left between the chain's front ball (the last in the list) and the road's
    /// end; e.g. length 20 and front d 15 give 5, so a growing Head means the chain was pushed
    /// back.
    /// </summary>
    static float Head => Line.length - Line.balls[Line.balls.Count - 1].d;

    static void Tap(int i)
    {
        // Ball positions are distances along the road, so they are turned into a world point
        // before tapping.
        Vector3 p = Line.WorldAt(Line.balls[i].d);
        // Invariant formatting keeps a '.' decimal separator in the command whatever the machine's
        // culture, so the coordinates parse back.
        Run(FormattableString.Invariant($"tap {p.x} {p.y}"));
    }

    /// <summary>
    /// Length of the same-colour run holding ball i, found by widening a and z while neighbours
    /// match; e.g. colours 0,1,1,1,0 with i = 2 give a = 1, z = 3, result 3. It is never below 1.
    /// </summary>
    static int RunAt(int i)
    {
        var bs = Line.balls;
        int a = i, z = i;
        while (a > 0 && bs[a - 1].color == bs[i].color) a--;
        while (z < bs.Count - 1 && bs[z + 1].color == bs[i].color) z++;
        return z - a + 1;
    }

    // 射向当前颜色最长的同色段;下一个球更合适时先切换; 球都退到起点之前时只等待
    static bool ShootBest()
    {
        // Index of the ball of colour c on the visible road (d >= 0) with the longest run, or -1
        // if none; OrderByDescending is stable, so on equal runs the lowest index wins.
        int Best(int c) => Enumerable.Range(0, Line.balls.Count).Where(i => Line.balls[i].color == c && Line.balls[i].d >= 0).OrderByDescending(RunAt).DefaultIfEmpty(-1).First();
        int b = Best(Cop.current), n = Best(Cop.next);
        // Neither colour has a visible target, so no shot is made or counted.
        if (b < 0 && n < 0)
        {
            Run("wait 0.3");
            return false;
        }
        // The next colour is used when only it has a target or its run is strictly longer; after
        // the swap tap it is the colour fired, so its target replaces b.
        if (n >= 0 && (b < 0 || RunAt(n) > RunAt(b)))
        {
            Run("tap 0 -4");
            b = n;
        }
        Tap(b);
        // Gives the ball time to land and any match to clear before the next choice.
        Run("wait 0.3");
        return true;
    }

    // 所有球进场后, 从尾到头设成 colors
    static void Arrange(params int[] colors)
    {
        // Colours can only be set once every ball is on the line; the count check means callers
        // must pass exactly the level's ball count.
        while (!Line.isFedAll)
            Run("wait 0.5");
        Assert.Equal(colors.Length, Line.balls.Count);
        // Colours are written straight onto the balls, replacing the level's own, so scores can be
        // worked out exactly.
        for (int i = 0; i < colors.Length; i++)
            Line.balls[i].color = colors[i];
    }

    // 用颜色 c 射第 i 个球
    static void Shoot(int c, int i)
    {
        // Setting current directly avoids swap taps and leaves the next ball alone.
        Cop.current = c;
        Tap(i);
        // Time for the hit, any clear and the two sides closing up.
        Run("wait 0.5");
    }

    /// <summary>
    /// Front ball's speed in road units per second over one EngineHost.Step; it is negative while
    /// the chain moves back.
    /// </summary>
    static float Speed()
    {
        float d = Line.balls[Line.balls.Count - 1].d;
        EngineHost.Step();
        return (Line.balls[Line.balls.Count - 1].d - d) / Time.deltaTime;
    }

    [Fact]
    public void PlayLevel1ToWin()
    {
        // 登关界面买下道具 1: 自动选中, 开局时用掉
        MainScreen();
        // Extra commands on the level info screen: select prop 0, buy it with gold, close the buy
        // panel and the reward tip.
        PlayLevel1("call SelectProp0 click_select", "call MarketControl buyProp false", "call MarketControl click_closeBuyProp",
            "call TipsControl click_closeGetRes");
        // Zero left shows the bought prop was used as the round began.
        Assert.Equal(0, GameBean.playerProp[0]);
        // Takes the text after ": " on the screen line for MusicControl.
        Assert.Equal("playing bg_chapter1", Host.Screen().Split('\n').First(l => l.Contains("MusicControl")).Split(": ")[1]);
        int shots = 0;
        // At most 100 tries; Player_off leaving 0 ends the round. Only tries that actually fired
        // are counted.
        for (int k = 0; k < 100 && Cop.Player_off == 0; k++)
            shots += ShootBest() ? 1 : 0;
        Assert.Empty(Line.balls);
        Run("wait 1");
        Assert.True(Hud.p_win.activeSelf);
        // 胜利界面显示最终分数; 星数按关卡的分数线
        Assert.Equal(LanguageMananger.getText("key_score") + ":" + Cop.Score, Hud.t_scoresEnd.text);
        LevelData ld = GameData.instance.levelData[0];
        // Stars expected from the level's thresholds; e.g. star2 100, star3 200 and a score of 150
        // give 2.
        int stars = Cop.Score >= ld.star3 ? 3 : Cop.Score >= ld.star2 ? 2 : 1;
        // Each removed ball scores at least 12: the nine starting balls plus one per shot ball.
        Assert.True(Cop.Score >= 12 * (9 + shots) && Hud.i_stars[stars - 1].gameObject.activeSelf);
        Assert.Equal(stars, GameBean.levelBeanList[0].levelStar);
        // The saved list starts with level 1 carrying the star count just earned.
        Assert.StartsWith("[{\"levelId\":1,\"levelStar\":" + stars, PlayerPrefs.GetString("levelBean"));
        int gold = GameBean.playerGolds;
        Run("call GameHUDControl click_doubleRewarde", "wait 0.5");
        // Double reward adds 20 gold; keys come out as 2 for a three-star result, else 0.
        Assert.Equal(gold + 20, GameBean.playerGolds);
        Assert.Equal(stars == 3 ? 2 : 0, GameBean.playerKeyNum);
        Run("call GameHUDControl click_nextLevel", "wait 1");
        Assert.Equal("第2关", Host.Find("t_levelInfor").GetComponent<MyText>().text);
        Run("call LevelInforControl click_playGame", "wait 4");
        Assert.Equal(2, Cop._levelData.levelId);
        // Back on the Level scene, level 2's item (#1) shows as unlocked.
        Run("call GameHUDControl click_quit", "wait 3", "call LevelControl openLevelInfor 1", "wait 1");
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
        Assert.True(Host.Find("levelItem(Clone)#1").transform.Find("view_unlock").gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void LoseWithOneGoldRevive()
    {
        MainScreen();
        PlayLevel1();
        // Level 1 starts at speed 0.6, checked to 3 decimals.
        Assert.Equal(0.6f, Speed(), 3);
        // 球头过了 80% 的路程后减速, 到洞口时为 0.3
        while (Line.balls[Line.balls.Count - 1].d < 0.9f * Line.length)
            Run("wait 0.5");
        float p = Line.balls[Line.balls.Count - 1].d / Line.length;
        // Expected speed is interpolated over the last 20%; e.g. at p = 0.9 the fraction is 0.5
        // and the speed 0.45.
        Assert.Equal(Mathf.Lerp(0.6f, 0.3f, (p - 0.8f) / 0.2f), Speed(), 2);
        Run("wait 10");
        // Reaching the hole opens the revive panel and pauses the game.
        Assert.True(Hud.p_moveBack.activeSelf && GameHUDControl.isGamePause);
        Assert.Equal("100", Hud.t_revivePrice.text);
        // Reviving with gold takes the shown 100 from the starting 800 and leaves more than 4
        // units between the front and the end.
        Run("call GameHUDControl click_revive false", "wait 1");
        Assert.Equal(700, GameBean.playerGolds);
        Assert.False(Hud.p_moveBack.activeSelf);
        Assert.True(Head > 4);
        Run("wait 12");
        // The second loss asks 130.
        Assert.Equal("130", Hud.t_revivePrice.text);
        // Declining the revive drains the chain and shows only the lose panel.
        Run("call GameHUDControl click_cancelMoveBack", "wait 3");
        Assert.Empty(Line.balls);
        Assert.True(Hud.p_lose.activeSelf);
        Assert.False(Hud.p_win.activeSelf);
        Run("call GameHUDControl click_replay", "wait 1");
        Assert.Equal("第1关", Host.Find("t_levelInfor").GetComponent<MyText>().text);
        NoErrors();
    }

    [Fact]
    public void PropsBuySpendAndAct()
    {
        MainScreen();
        PlayLevel1();
        BonuseCenter bc = GameObject.Find("Main Camera").GetComponent<BonuseCenter>();
        // 没有道具: 购买面板打开, 游戏等待
        Run("call GameHUDControl click_timeBack");
        float h = Head;
        Run("wait 1");
        Assert.True(Host.Find("p_buyProp").activeSelf && GameHUDControl.isGamePause && Head == h);
        Run("call MarketControl buyProp false", "wait 2", "call GameHUDControl click_timeBack");
        Assert.Equal(0, GameBean.playerProp[3]);
        // The effect plays first; the chain only starts moving back about 0.6 s later, then gains
        // more than 2 units in a second.
        Assert.True(Hud.spine_propEffTimeBack.gameObject.activeSelf && !bc.Back_move);
        Run("wait 0.6");
        h = Head;
        Run("wait 1");
        Assert.True(bc.Back_move && Head > h + 2);
        // buyProp true buys a bomb pack here: after one use and one refused use, 2 remain.
        Run("wait 2", "call GameHUDControl click_Bomb", "call MarketControl buyProp true", "wait 2", "call GameHUDControl click_Bomb", "wait 0.6");
        Assert.True(Cop.isBomb);
        // 已有炸弹球时不再使用
        Run("call GameHUDControl click_Bomb", "wait 0.6");
        Assert.Equal(2, GameBean.playerProp[4]);
        int i = Line.balls.FindIndex(b => b.d >= 0);
        Vector3 at = Line.WorldAt(Line.balls[i].d);
        // Balls within 2 world units of the first visible ball are the ones the bomb shot must
        // destroy.
        var near = Line.balls.Where(b => b.d >= 0 && (Line.WorldAt(b.d) - at).magnitude <= 2).ToList();
        var hidden = Line.balls.Where(b => b.d < 0).ToList();// 倒退到起点之前的球不受炸弹影响
        Tap(i);
        Assert.False(Cop.isBomb);
        // At least 12 points per destroyed ball, and every ball behind the start must still be
        // there.
        Assert.True(Cop.Score >= 12 * near.Count && !near.Any(Line.balls.Contains) && hidden.All(Line.balls.Contains));
        Run("call GameHUDControl click_DestroySameColorBall", "call MarketControl buyProp false", "wait 2");
        // Colour captured before the prop, which must remove every ball of it.
        int c = Cop.current, score = Cop.Score;
        Run("call GameHUDControl click_DestroySameColorBall", "wait 0.6");
        Assert.Equal(0, GameBean.playerProp[5]);
        Assert.True(Cop.Score > score && !Line.balls.Any(b => b.color == c));
        // Starting 800 minus two 80-gold single props and one 200-gold bomb purchase.
        Assert.Equal(800 - 80 * 2 - 200, GameBean.playerGolds);
        NoErrors();
    }

    [Fact]
    public void PauseSwitchesResumeQuit()
    {
        MainScreen();
        OpenLevel1();
        Run("call LevelInforControl click_playGame");
        // Unity's bool conversion stays false until the HUD instance exists.
        while (!Hud)
            EngineHost.Step();
        // 球链滚入前 HUD 的射线检测关闭: 点击无效; 滚入后打开
        Run("button toggle_music");
        // Player_off -1 marks the chain not yet rolled in; music is still on because the click was
        // blocked.
        Assert.True(Cop.Player_off == -1 && !Hud.graphicRaycaster.enabled && Hud.toggle_music.isOn);
        Run("wait 4");
        Assert.True(Hud.graphicRaycaster.enabled);
        Run("call GameHUDControl showPause");
        // Head is sampled after pausing and must not change during the 2-second wait.
        float h = Head;
        Run("wait 2", "button toggle_music", "button toggle_sound");
        Assert.Equal(h, Head);
        Assert.DoesNotContain("playing bg_chapter1", Host.Screen());
        // Both settings are written as 0; a missing key would read as the default 1 and fail the
        // sum.
        Assert.Equal(0, PlayerPrefs.GetInt("isMusicOn", 1) + PlayerPrefs.GetInt("isSoundOn", 1));
        Run("call GameHUDControl click_closePause", "wait 1");
        Assert.False(Hud.p_pause.activeSelf);
        // After resuming, the chain moves on and Head shrinks by more than 0.3 in one second.
        Assert.True(Head < h - 0.3f);
        Run("call GameHUDControl showPause", "call GameHUDControl click_quit", "wait 3");
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
        NoErrors();
    }

    [Fact]
    public void EndlessRunEndsWithReward()
    {
        BootReturningPlayer();
        Run("call MenuControl click_play", "wait 1", "call LevelControl click_openEndless", "wait 1",
            "call \"endlessItem(Clone)#0\" click_select", "call EndlessControl click_play", "wait 5");
        // Starting the run spent one of five tickets.
        Assert.Equal(4, GameBean.endlessEnterTicket);
        // Same reference: the first endless map's data serves as the level.
        Assert.Same(GameData.instance.levelEndlessData[0], Cop._levelData);
        for (int k = 0; k < 10; k++)
            ShootBest();
        // 12500 分要射上千个球: 其余分数按消除记入(每次一档难度)
        for (int k = 0; k < 3; k++)
            Cop.AddScore(400, 1);
        // The score now fills every star.
        Assert.True(Hud.i_stars.All(s => s.gameObject.activeSelf));
        // The difficulty steps raise base speed to 0.8 and the colour count to six.
        Assert.Equal(0.8f, Line.BaseSpeed);
        Assert.Equal(6, Line.SetOfColorNum.Length);
        int gold = GameBean.playerGolds;
        // Waits up to 60 s for the run to end by itself.
        for (int k = 0; k < 20 && !Hud.p_winEndless.activeSelf; k++)
            Run("wait 3");
        Assert.True(Hud.i_keyEndless.activeSelf);
        // Reward is 30 gold plus 10 per full 500 above 12500, capped at 150; e.g. 13740 gives 30 +
        // 2 * 10 = 50 by integer division.
        Assert.Equal(Math.Min(150, 30 + (Cop.Score - 12500) / 500 * 10), GameBean.playerGolds - gold);
        Assert.Equal(1, GameBean.playerKeyNum);
        // Endless map 0 records 5 collected stars.
        Assert.Equal(5, GameBean.endlessStarCollect[0]);
        NoErrors();
    }

    [Fact]
    public void DebugNextLevelAndWin()
    {
        MainScreen();
        PlayLevel1();
        // Both debug buttons are visible on the game HUD.
        Assert.True(Hud.b_toWin.activeSelf && Hud.b_toNext.activeSelf);
        Run("call GameHUDControl debug_nextLevel", "wait 1");
        Assert.Equal(2, Cop._levelData.levelId);
        // The chain plays out over 30 s after debug_toWin and must end in a win, not a revive or
        // loss.
        Run("call GameHUDControl debug_toWin", "wait 30");
        Assert.True(Hud.p_win.activeSelf && !Hud.p_moveBack.activeSelf && !Hud.p_lose.activeSelf);
        // Level 2, at index 1, gets 3 stars.
        Assert.Equal(3, GameBean.levelBeanList[1].levelStar);
        Assert.Equal(1, GameBean.playerKeyNum); // 第一次 3 星: 1 把钥匙
        NoErrors();
    }

    [Fact]
    public void RoadMeshAndShadow()
    {
        MainScreen();
        PlayLevel1();
        GameObject road = Line.gameObject, shadow = road.transform.Find("Road Shadow").gameObject;
        // Points every 0.05 along the road curve, the spacing the mesh is checked against.
        Vector2[] pts = road.GetComponent<CurveCreator>().CalculateEvenlySpacedPoints(0.05f, 1);
        Mesh m = road.GetComponent<MeshFilter>().mesh;
        // Two vertices per point and two triangles (6 indices) per segment; e.g. 100 points give
        // 200 vertices and 594 indices.
        Assert.Equal(pts.Length * 2, m.vertices.Length);
        Assert.Equal(6 * (pts.Length - 1), m.triangles.Length);
        // Texture tiling along v is 10 * points * 0.05 * 0.05, rounded; e.g. 400 points give 10.
        Assert.Equal(new Vector2(1, Mathf.RoundToInt(10 * pts.Length * 0.05f * 0.05f)), road.GetComponent<MeshRenderer>().sharedMaterial.mainTextureScale);
        // The shadow has the same vertices and draws one sorting order below the road.
        Assert.Equal(m.vertices, shadow.GetComponent<MeshFilter>().mesh.vertices);
        Assert.Equal(road.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder - 1, shadow.GetComponent<UnityEngine.Rendering.SortingGroup>().sortingOrder);
        Transform ball = Line.balls[Line.balls.Count - 1].obj.transform;
        // A ball's first child sits at an offset of (0.1, -0.1) from it, within 1e-4.
        Assert.True((ball.position + new Vector3(0.1f, -0.1f, 0) - ball.GetChild(0).position).magnitude < 1e-4f);
        NoErrors();
    }

    [Fact]
    public void WinWithoutCombosIsOneStarWithFiveGold()
    {
        MainScreen();
        PlayLevel1();
        // Tail to head: three 0s, three 1s, three 0s, nine balls in all.
        Arrange(0, 0, 0, 1, 1, 1, 0, 0, 0);
        // Each shot makes a run of four: 0 at 7 clears the head 0s (48), 1 at 4 clears the 1s
        // (48), 0 at 1 clears the rest (48); nothing joins after a clear, so there is no combo.
        Shoot(0, 7);
        Shoot(1, 4);
        Shoot(0, 1);
        Run("wait 1");
        Assert.True(Hud.p_win.activeSelf);
        // 144 points gives one star and a 5-gold win reward on top of 800.
        Assert.Equal((144, 1, 805), (Cop.Score, GameBean.levelBeanList[0].levelStar, GameBean.playerGolds));
        NoErrors();
    }

    [Fact]
    public void CombosWinMoreStarsAndTheBigStarPushesTheChainBack()
    {
        MainScreen();
        PlayLevel1();
        // Laid out so the first clear brings two pairs of 1s together.
        Arrange(1, 0, 0, 1, 1, 0, 0, 1, 1);
        Shoot(0, 5); // 0 0 0 消除, 两边 1 1 + 1 1 合上: 第 2 次连击
        // The 0s clear for 36, the joined four 1s give 48 and the second combo 12 more: 96.
        Assert.Equal(96, Cop.Score);
        Assert.False(Line.isMovingBack);
        Shoot(0, 1); // 132 分, 过了大星星(0.5 * 216): 后退 1 秒, 速度 2
        Assert.True(Line.isMovingBack);
        // The chain runs backwards at 2 while moving back.
        Assert.Equal(-2, Speed(), 2);
        Run("wait 4");
        // One 1 is left: the first shot makes a pair that stays, the second clears three for 36,
        // ending at 168.
        Shoot(1, 0);
        Shoot(1, 0);
        Run("wait 1");
        Assert.True(Hud.p_win.activeSelf);
        Assert.Equal((168, 2), (Cop.Score, GameBean.levelBeanList[0].levelStar));
        Assert.Contains(GameBean.playerGolds, new[] { 810, 815 });
        NoErrors();
    }

    [Fact]
    public void ShotRules_PairStaysComboScoresBonus()
    {
        MainScreen();
        PlayLevel1();
        var bs = Line.balls;
        int a = 0;
        void Alternate()
        {
            // Re-reads current so the pattern is built around the colour about to be fired.
            a = Cop.current;
            for (int i = 0; i < bs.Count; i++)
                bs[i].color = (bs.Count - i) % 2 == 0 ? a : 1 - a;
        }
        // 交替排列: 同色两个不消除
        Alternate();
        // Count minus ballsIn before the shot; one more afterwards shows the shot ball stayed and
        // nothing was removed.
        int n = bs.Count - Line.ballsIn;
        // The a-coloured ball nearest the head, at Count - 2.
        Tap(bs.FindLastIndex(x => x.color == a));
        Assert.Equal(n + 1, bs.Count - Line.ballsIn);
        Assert.Equal(0, Cop.Score);
        // 头部 A B B A A B: 射 A 消 3 个, 两边 B 合上再消 3 个 = 第 2 次连击
        Run("wait 0.5");
        Alternate();
        // k starts the last six balls, those nearest the head.
        int k = bs.Count - 6;
        int[] pat = { a, 1 - a, 1 - a, a, a, 1 - a };
        for (int i = 0; i < 6; i++)
            bs[k + i].color = pat[i];
        // Hits the first of the two a's, making three in a row.
        Tap(k + 3);
        Run("wait 1");
        // 36 for the a's, 36 when the b's on both sides close up into three, and 12 for the second
        // combo: 84.
        Assert.Equal(3 * 12 + 3 * 12 + 12, Cop.Score);
        NoErrors();
    }
}
