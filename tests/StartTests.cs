// Start, loading screen, menu, back key.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : TestBase
{
    [Fact]
    public void NewPlayerGoesThroughLoadingToTutorial()
    {
        // Each name is added as sceneLoaded fires. The handler is removed right after Boot so that
        // later scene loads do not add to the list.
        List<string> loaded = new List<string>();
        UnityEngine.Events.UnityAction<Scene, LoadSceneMode> seen = (s, m) => loaded.Add(s.name);
        SceneManager.sceneLoaded += seen;
        Host.Boot();
        SceneManager.sceneLoaded -= seen;
        // A fresh save with no guideIndex sends the player from Boot through the LoadingHUD scene
        // into the tutorial level, in that order.
        Assert.Equal(new[] { "Boot", "LoadingHUD", "Level 0" }, loaded);
        Assert.Equal(-1, GameBean.currentLevelID);
        NoErrors();
    }

    [Fact]
    public void ReturningPlayerLandsInLobby()
    {
        BootReturningPlayer();
        Assert.Equal("Lobby", Host.SceneList());
        NoErrors();
    }

    [Fact]
    public void LoadingScreenCountsToFullThenShowsTarget()
    {
        MainScreen();
        OpenLevel1();
        Run("call LevelInforControl click_playGame");
        List<int> shown = new List<int>();
        // The loop runs at most 600 engine steps. It ends early once the HUD is destroyed, because
        // a destroyed Unity object tests false. Each step reads the percent label, so "45%"
        // becomes 45.
        for (int i = 0; i < 600 && LoadingHUDControl.instance; i++)
        {
            shown.Add(int.Parse(LoadingHUDControl.instance.t_progress.text.TrimEnd('%')));
            EngineHost.Step();
        }
        Assert.Equal(0, shown[0]);
        Assert.Equal(100, shown.Last());
        // Sorting the list and comparing it with itself checks that the progress never goes down
        // between steps.
        Assert.Equal(shown.OrderBy(p => p), shown);
        // Only the Game scene remains once the loading screen closes.
        Assert.Equal("Game", Host.SceneList()); // LevelInforControl passes no scene to add
        NoErrors();
    }

    [Fact]
    public void MenuPlayOpensMainScreenWithGoldKeysTickets()
    {
        BootReturningPlayer();
        Run("call MenuControl click_play");
        Assert.Equal("Level", Host.SceneList());
        // With a save that holds only guideIndex, the main screen shows these starting values for
        // gold, keys and endless tickets.
        Assert.Equal(new[] { "800", "0/5", "5/5" }, new[] { Text("t_playerGold"), Text("t_keyNum"), Text("t_endlessTicket") });
        NoErrors();
    }

    [Fact]
    public void BackKeyClosesTopWindowThenAsksToExit()
    {
        MainScreen();
        // This opens the shop and then the buy-prop panel on top of it. The first escape closes
        // only the top window.
        Run("call LevelControl click_showShop", "call MarketControl showBuyProp 0", "key escape");
        Assert.False(MarketControl.instance.p_buyProp.activeSelf);
        Assert.True(MarketControl.instance.p_shop.activeSelf);
        Run("key escape");
        Assert.False(MarketControl.instance.p_shop.activeSelf);
        // PhoneSdk.Count counts calls. The exit dialog is requested only once no window is left
        // open.
        Assert.Equal(0, PhoneSdk.Count("ShowExitDialog"));
        Run("key escape");
        Assert.Equal(1, PhoneSdk.Count("ShowExitDialog"));
        NoErrors();
    }

    [Fact]
    public void BackKeyIgnoredWhileRewardPanelShows()
    {
        MainScreen();
        // Buying with false opens the reward panel p_getRes over the buy panel. The escape sent
        // while it shows must leave both panels open.
        Run("call MarketControl showBuyProp 0", "call MarketControl buyProp false", "key escape");
        Assert.True(TipsControl.instance.p_getRes.activeSelf);
        Assert.True(MarketControl.instance.p_buyProp.activeSelf);
        // Once the reward panel is closed, the same key closes the buy panel again.
        Run("call TipsControl click_closeGetRes", "key escape");
        Assert.False(MarketControl.instance.p_buyProp.activeSelf);
        NoErrors();
    }
}

public class EndlessChannelStartTests : TestBase
{
    /// <summary>
    /// The channel string goes to TestBase, which stores it in PhoneSdk.channel before Boot reads
    /// it.
    /// </summary>
    public EndlessChannelStartTests() : base("233xyx") { }

    [Fact]
    public void EndlessChannelStartsAnEndlessGame()
    {
        Host.Boot(); // a new player: the tutorial is skipped
        Assert.Equal("Game", Host.SceneList());
        Assert.Equal(1, GameBean.selectGameMode);
        // 100 is the same index BootReturningPlayer saves for a finished tutorial.
        Assert.Equal(100, GuideManange.guideIndex);
        NoErrors();
    }
}
