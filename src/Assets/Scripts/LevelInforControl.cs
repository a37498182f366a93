/*
 * Runs the level start popup. On Start, initLevelInfor clamps the current level to the loaded
 * level data, clears all prop selections, puts the 1-based level number into the title and lights
 * one star per star earned; the popup is then added to FrameworkInit.closeList. Starting the game
 * is guarded against repeated taps by a flag and an input mask. A rewarded gift video grants one
 * random prop.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 登关界面, 概要处理器.
/// </summary>
public class LevelInforControl : MonoBehaviour {
    public static LevelInforControl instance;

    /// <summary>
    /// 多语言文本显示, 表示第几关.
    /// </summary>
    public MyText t_levelInfor;
    /// <summary>
    /// 星星背景列表.
    /// </summary>
    public GameObject[] starsList;
    /// <summary>
    /// 重叠按钮, 防止多次快点点击开始游戏产生异常.
    /// </summary>
    public GameObject i_maskEvent;
    /// <summary>
    /// 3星过关条件描述提示.
    /// </summary>
    public GameObject t_3starInfor;

    /// <summary>
    /// 看视频获得随机道具 刷新while是否可见.
    /// </summary>
    public GameObject b_randomPropBack;

    /// <summary>
    /// 显示不同道具, 用来挂接新手期引导的飞机动画.
    /// </summary>
    public Transform guide_view_prop;
    /// <summary>
    /// 大锤子, 用来挂接新手期引导的飞机动画.
    /// </summary>
    public Transform guide_prop_1;
    /// <summary>
    /// 刷新, 用来挂接新手期引导的飞机动画.
    /// </summary>
    public Transform guide_prop_2;
    /// <summary>
    /// 放大镜, 用来挂接新手期引导的飞机动画.
    /// </summary>
    public Transform guide_prop_3;
    /// <summary>
    /// 开始游戏按钮, 用来挂接新手期引导的飞机动画.
    /// </summary>
    public Transform guide_start;

    /// <summary>
    /// 是否是点击开始游戏按钮, 防止多个点击导致游戏异常.
    /// </summary>
    private bool isClickPlay;
    /// <summary>
    /// 登关窗口对象, 自动关闭窗口.
    /// </summary>
    public GameObject p_levelInfor;
    private void Awake() {
        instance = this;
    }


    /// <summary>
    /// 按游戏关卡初始化登关画面.
    /// 1. 按游戏关卡初始化多底文本内容.
    /// 2. 按获得星星多少初始化背景星星效果.
    /// </summary>
    void initLevelInfor() {
        b_randomPropBack.SetActive(false);
        // Clamps to the last level that exists, e.g. with 50 entries an ID of 50 becomes 49.
        if (GameBean.currentLevelID >= GameData.instance.levelData.Count) {
            GameBean.currentLevelID = GameData.instance.levelData.Count - 1;
        }

        TRPlatform.FirebaseTrackLevelEvent(ADPlatform.FireBase_ChooseGamelevel_N, (GameBean.currentLevelID + 1).ToString());

        // Resets the static GameHUDControl.prop_select flags, so every prop starts this level
        // unselected.
        for (int i = 0; i < GameHUDControl.prop_select.Length; i++) {
            GameHUDControl.prop_select[i] = false;
        }

        string s_levelInfor = t_levelInfor.text;
        // The "~" placeholder in the title takes the 1-based level, e.g. currentLevelID 4 shows
        // level 5.
        t_levelInfor.text = s_levelInfor.Replace("~", (GameBean.currentLevelID + 1) + "");//替代 standart为 第~关    ~代数字
        for (int i = 0; i < starsList.Length; i++) {
            // Star i lights when the level's stored levelStar is above i, e.g. 2 stars light
            // indices 0 and 1.
            if (GameBean.levelBeanList[GameBean.currentLevelID].levelStar > i) {
                starsList[i].SetActive(true);
            } else {
                starsList[i].SetActive(false);
            }
        }
    }

    #region 点击响应事件
    /// <summary>
    /// 关闭登关界面.
    /// </summary>
    public void click_closeLevelInfor() {
        if (MusicControl.instance) {
            MusicControl.instance.playSound(SoundName.ui_click);
        }
        LoadScene.unLoadSceneAsync(SceneName.LevelInfor.ToString());
    }
    /// <summary>
    /// 点击开始游戏按钮.
    /// </summary>
    public void click_playGame() {
        // After the first tap the flag makes every later tap return early, and the mask covers the
        // other buttons.
        if (isClickPlay) {
            return;
        }
        i_maskEvent.SetActive(true);
        /*新手引导 指向开始游戏按钮后点击*/
        if (GuideManange.guideIndex == (int)GuideIndex.guide_17) {
            GuideManange.nextStep();
        }
        /*新手引导*/
        isClickPlay = true;
        if (MusicControl.instance) {
            MusicControl.instance.stopMusic();
        }
        if (MusicControl.instance) {
            MusicControl.instance.playSound(SoundName.ui_click);
        }
        GameBean.selectGameMode = GameMode.Level;

        // Leaves the popup for the Game scene through the loading HUD, after the mode is set to
        // Level.
        LoadScene.loadSceneLoadingHUD(SceneName.Game.ToString(), null);
    }


    public void click_getRandomProp() {
        if (MusicControl.instance) {
            MusicControl.instance.playSound(SoundName.ui_click);
        }
        if (FrameworkInit.instance.isUseSdk) {
            if (TRPlatform.HasVideo(ADPlatform.PAGE_GIFT)) {
                TRPlatform.cleanFinishWatchVideo();
                TRPlatform.FinishWatchVideo += getReward;
                TRPlatform.ShowVideo(ADPlatform.PAGE_GIFT,true);
                TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_ClickItemAD);
                TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_RewardAds_Event, ADPlatform.FireBase_RewardAds_Event);//Adjust视频广告事件
                TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_RewardAds_User, ADPlatform.FireBase_RewardAds_User);//点击播放道具视频Adjust用户事件
                TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_TotalRewardAds_Event, ADPlatform.FireBase_TotalRewardAds_Event);//Adjust总激励视频
            } else {
                TipsControl.instance.showNoAdsTips();
            }
        } else {
            getReward();
        }

    }
    private void getReward() {
        // The integer Range excludes the length, so any prop index can be drawn and each gains
        // one.
        int randomAds = Random.Range(0, GameBean.playerProp.Length);
        GameBean.playerProp[randomAds]++;
        int[][] showAdsReward = new int[][] { new int[] { randomAds, 1 } };
        TipsControl.instance.showGetRes(showAdsReward);
        GameBean.savePlayerData();
        // The button stays visible only while another gift video is loaded.
        b_randomPropBack.SetActive(TRPlatform.HasVideo(ADPlatform.PAGE_GIFT));
        TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_FinishItemAD);
    }
    /// <summary>
    /// 选中或取消使用道具.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public void click_selectProp(int id) {
        if (MusicControl.instance) {
            MusicControl.instance.playSound(SoundName.ui_click);
        }
    }
    #endregion



    // Use this for initialization
    void Start() {
        // The mask is cleared so this popup starts clickable, and click_playGame raises it again.
        i_maskEvent.SetActive(false);
        initLevelInfor();

        // Registered with click_closeLevelInfor, which unloads the LevelInfor scene when the
        // framework closes it.
        FrameworkInit.closeList.Add(new CloseFunc(p_levelInfor, click_closeLevelInfor));
    }
}
