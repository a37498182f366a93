/*
 * Runs the main level screen, where the player opens chests, collects ad rewards, uses the
 * floating bonus button and reaches the other screens. Awake sets the static instance and
 * subscribes to GameBean.updateText. Start builds each widget from GameBean state and TRPlatform
 * video availability, then subscribes to GameBean.updateHUD so other code can refresh the keys,
 * gold and sign button. A chest opens either by spending five keys or through a rewarded video
 * whose FinishWatchVideo callback is showBaoxiang. showBaoxiang draws a weighted prop index and
 * starts the Spine animation, and the reward is granted only when that animation raises its "end"
 * event. The daily ad reward counts watches and from the fifth on sets a three-minute cooldown,
 * which a coroutine counts down.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡主界面管理器.
/// </summary>
public class LevelControl : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake; other scripts reach this screen through it.
    /// </summary>
    public static LevelControl instance;
    /// <summary>
    /// 显示当前的金币数.
    /// </summary>
    public Text t_playerGold;//

    /// <summary>
    /// 当前游戏进度的游戏对象.
    /// </summary>
    public GameObject[] i_progressNumList;
    /// <summary>
    /// Map中小的进度点,预制体.
    /// </summary>
    public GameObject obj_point;
    /// <summary>
    /// 签到按钮.
    /// </summary>
    public GameObject b_sign;//签到
    #region 开宝箱

    [Header("开宝箱")]
    /// <summary>
    /// 获得道具资源窗口.
    /// </summary>
    public GameObject p_getBoxRes;/// <summary>
    /// 免费宝箱按钮.
    /// </summary>
    public GameObject b_freeBox;
    /// <summary>
    /// 钥匙宝箱按钮.
    /// </summary>
    public GameObject b_keyBox;
    /// <summary>
    /// 免费宝箱的cd时间文字显示.
    /// </summary>
    public Text t_boxFreeCdTime;
    /// <summary>
    /// 当前的钥匙数量.
    /// </summary>
    public Text t_keyNum;
    /// <summary>
    /// 开宝箱获得的金币数
    /// </summary>
    public Text t_goldsValue;
    /// <summary>
    /// 宝箱动画.
    /// </summary>
    public Spine.Unity.SkeletonGraphic spine_box;
    /// <summary>
    /// 宝箱开口时的动画.
    /// </summary>
    public Spine.Unity.SkeletonGraphic spine_boxButton;
    /// <summary>
    /// 获得资源窗口的动画.
    /// </summary>
    public Animation anim_getBoxRes;
    /// <summary>
    /// 道具图片.
    /// </summary>
    public Image i_getBoxPropIcon;
    /// <summary>
    /// 开宝箱获得的金币数量.
    /// </summary>
    public int BoxRewardCoin = 30;//游戏胜利开宝箱数量
    /// <summary>
    /// 宝箱中道具概率.
    /// </summary>
    private int[] boxRewardObbs = { 5, 10, 10, 0, 30, 45 };//小锤子、刷新、放大镜、分享、金币1条、金币15条
    /// <summary>
    /// 宝箱开出来的道具内容.
    /// </summary>
    private int getBoxPropIndex;
    /// <summary>
    /// 是否是看视频免费开宝箱.
    /// </summary>
    private bool isVideoOpenBox;
    #endregion

    #region ADS看广告获得奖励
    [Header("看广告获得奖励")]
    /// <summary>
    /// 显示当前的广告cd时间.
    /// </summary>
    public Text t_adsCd;
    /// <summary>
    /// 广告按钮.
    /// </summary>
    public GameObject b_video;
    /// <summary>
    /// 每日奖励按钮上的可点击提示图标.
    /// </summary>
    public GameObject i_pointAds;
    #endregion

    #region 漂浮按钮
    /// <summary>
    /// 漂浮按钮.
    /// </summary>
    [Space(10)]
    public Transform b_adsFlyButton;
    /// <summary>
    /// 漂浮按钮左起點.
    /// </summary>
    public Transform leftPoint;
    /// <summary>
    /// 漂浮按钮右起點.
    /// </summary>
    public Transform rightPoint;
    /// <summary>
    /// 漂浮按钮面板.
    /// </summary>
    public GameObject p_flyAds;
    /// <summary>
    /// 飞行按钮提示.
    /// </summary>
    public GameObject i_FlyPoint;
    #endregion

    #region 转盘
    [Header("大转盘:")]
    /// <summary>
    /// 转盘按钮.
    /// </summary>
    public GameObject b_awheel;
    /// <summary>
    /// 转盘按钮提示.
    /// </summary>
    public GameObject i_awheelPoint;
    #endregion

    /// <summary>
    /// 漂浮时间.
    /// </summary>
    public float flyTime = 25;

    [Header("无尽模式:")]
    public Text t_endlessTicket;
    /// <summary>
    /// 初始化各项数据内容.
    /// </summary>
    private void Awake() {
        // Subscribed here and removed in OnDestroy, so every language refresh raised while this
        // object lives reruns updateText.
        instance = this;
        //挂接界面加载回调监听
        GameBean.updateText += updateText;
    }
    /// <summary>
    /// 初始化窗口,播放背景音乐.
    /// </summary>
    private void Start() {
        // Both popups start hidden; showBaoxiang opens the chest reward window and
        // click_showFlyPanel opens the floating panel.
        p_getBoxRes.SetActive(false);
        p_flyAds.SetActive(false);
        // The wheel button is decided once, at start: it needs the video entrance on, a turntable
        // video loaded, and fewer than 3 wheel uses counted in GameBean.adsAwheelCount.
        b_awheel.SetActive(TRPlatform.isShowVideoEnter() && TRPlatform.HasVideo(ADPlatform.PAGE_TURNTABLE) && GameBean.adsAwheelCount < 3);
        // MusicControl.instance can be null, so every sound call in this class is guarded the same
        // way.
        if (MusicControl.instance) {
            MusicControl.instance.playMusic(MusicName.bg_lobby);//播放背景音乐
        }
        // initBox and initAds only read GameBean keys and cooldown times to set visibility and
        // labels; they grant nothing.
        initBox();
        initAds();
        // The gold label must hold a plain integer before updateHUD runs, because its tween parses
        // t_playerGold.text as the start value.
        t_playerGold.text = GameBean.playerGolds.ToString();//初始化游戏金币数量
        // updateHUD is called once directly and only then subscribed, so later GameBean.updateHUD
        // events also refresh it.
        updateHUD();//刷新icon界面,黯淡状态或高亮状态
        updateEndlessTicket();
        //挂接界面刷新监听
        GameBean.updateHUD += updateHUD;

        //生成三个按钮之一
        actionButtonFly();
        //自动打开窗口
        autoShowPanel();
    }
    /// <summary>
    /// 自动打开窗口.
    /// </summary>
    private void autoShowPanel() {
        
    }

    /// <summary>
    /// 退出时去掉监听事件.
    /// </summary>
    private void OnDestroy() {
        //移除界面刷新监听
        GameBean.updateHUD -= updateHUD;
        //移除界面加载回调监听
        GameBean.updateText -= updateText;
    }
    /// <summary>
    /// 打开关卡信息.
    /// </summary>
    /// <param name="chapterId">chapterId.</param>
    public void openLevelInfor(int chapterId) {
        if (MusicControl.instance) {
            MusicControl.instance.playSound(SoundName.ui_click);
        }
        // The button passes a 1-based chapter, which is stored 0-based; for example, chapter
        // button 3 stores currentChapterID 2.
        GameBean.currentChapterID = chapterId - 1;
        LoadScene.loadSceneAdd(SceneName.LevelSelect.ToString());
    }
    /// <summary>
    /// 刷新HUD 钥匙宝箱按钮、金币数量、签到按钮状态.
    /// </summary>
    public void updateHUD() {
        // Five keys pay for one key chest; below that the button gets mat_grey and the Spine
        // button idles on "jingzhi", otherwise the material is cleared and "kekai" loops.
        if (GameBean.playerKeyNum < 5) {
            b_keyBox.GetComponent<Image>().material = FrameworkInit.instance.mat_grey;
            spine_boxButton.AnimationState.SetAnimation(0, "jingzhi", true);
        } else {//钥匙数量大于等于5时,高亮显示开宝箱按钮
            b_keyBox.GetComponent<Image>().material = null;
            spine_boxButton.AnimationState.SetAnimation(0, "kekai", true);
        }
        // The label is the key count over the five-key price, e.g. "3/5", or "7/5" when more than
        // one chest is affordable.
        t_keyNum.text = GameBean.playerKeyNum + "/5";//更新钥匙数量
        // Counts the label from the gold it shows now to GameBean.playerGolds over one second with
        // OutExpo easing, e.g. 120 rising to 150.
        DOTween.To(() => int.Parse(t_playerGold.text), v => t_playerGold.text = v + "", GameBean.playerGolds, 1).SetEase(Ease.OutExpo);//数据滚动
        // The sign button shows only while isSignToDay is 0.
        b_sign.SetActive(GameBean.isSignToDay == 0);//每日签到是否可用,跨天检测
    }

    /// <summary>
    /// 打开签到界面.
    /// </summary>
    public void click_openSign() {
        if (MusicControl.instance) {
            MusicControl.instance.playSound(SoundName.ui_click);
        }
        LoadScene.loadSceneAdd(SceneName.Sign.ToString());
    }
    /// <summary>
    /// 打开商店界面.
    /// </summary>
    public void click_showShop() {
        if (MusicControl.instance) {
            MusicControl.instance.playSound(SoundName.ui_click);
        }
        // The shop is a panel owned by MarketControl, not an additively loaded scene like the
        // other buttons here.
        MarketControl.instance.showShop(true);
    }
    /// <summary>
    /// 打开声音设置界面.
    /// </summary>
    public void click_showSetting() {
        if (MusicControl.instance) {
            MusicControl.instance.playSound(SoundName.ui_click);
        }
        LoadScene.loadSceneAdd(SceneName.Setting.ToString());
    }

    /// <summary>
    /// 显示排行榜.
    /// </summary>
    public void click_showLeaderboards() {
        TRPlatform.showLeaderboards();
    }
    #region 开宝箱
    /// <summary>
    /// 初始化宝箱界面,隐藏cd时间,根据钥匙数量和视频是否可用决定显示免费宝箱按钮,显示要获取的金币数量.
    /// </summary>
    private void initBox() {
        // The free-chest countdown label, found through its parent object, starts hidden;
        // adsFreeBoxCdCutDown is what shows it.
        t_boxFreeCdTime.transform.parent.gameObject.SetActive(false);
        // The free chest appears when the key count mod 5 is 4, one key short of a chest (4, 9,
        // 14…), and a chest video can be shown; e.g. 9 keys gives 9 % 5 = 4, so the button shows.
        b_freeBox.SetActive(GameBean.playerKeyNum % 5 == 4 && TRPlatform.isShowVideoEnter() && TRPlatform.HasVideo(ADPlatform.PAGE_CHEST));
        // With the default BoxRewardCoin this reads "x 30".
        t_goldsValue.text = "x " + BoxRewardCoin;
    }
    //开宝箱获得奖励
    /// <summary>
    /// 自动打开宝箱,生成道具资源窗口,根据概率生成道具内容,按动画反馈到架构的道具、金币资源中.
    /// </summary>
    public void showBaoxiang() {
        p_getBoxRes.SetActive(true);
        // A video-opened chest still costs four keys, e.g. 9 keys becomes 5. The flag is cleared
        // first so that only this one open is charged.
        if (isVideoOpenBox) {
            isVideoOpenBox = false;
            //刷新钥匙点
            GameBean.playerKeyNum -= 4;
            t_keyNum.text = GameBean.playerKeyNum + "/5";
            //刷新免费宝箱按钮
            b_freeBox.SetActive(GameBean.playerKeyNum % 5 == 4 && TRPlatform.isShowVideoEnter() && TRPlatform.HasVideo(ADPlatform.PAGE_CHEST));
            // The new key count is saved right away, before the animation grants the reward.
            GameBean.saveFreeBoxData();
        }
        // Weighted draw: Range(0, 100) gives 0–99 and the running totals of boxRewardObbs are 5,
        // 15, 25, 25, 55, 100. For example, 12 picks index 1 and 40 picks index 4. Index 3 has
        // weight 0 and is never picked, and since the weights sum to 100 every roll finds an
        // index.
        int randomOdds = UnityEngine.Random.Range(0, 100);//随机一个概率
        int tempCount = 0;
        for (int i = 0; i < boxRewardObbs.Length; i++) {
            tempCount += boxRewardObbs[i];
            if (randomOdds < tempCount) {
                getBoxPropIndex = i;
                break;
            }
        }
        // Plays the opening once on track 0, then queues the looping idle with no delay so it
        // follows straight on.
        spine_box.AnimationState.SetAnimation(0, "baoxiangkai", false);
        spine_box.AnimationState.AddAnimation(0, "baoxiangxunhuan", true, 0);
        // The reward is given in the event handler, not here. click_tapContuine removes this
        // subscription when the window closes.
        spine_box.AnimationState.Event += BoxAnimationState_Event;
        // The icon is taken by the same index as the prop, so MarketControl.spx_propIconList must
        // follow the order of boxRewardObbs and GameBean.playerProp.
        i_getBoxPropIcon.sprite = MarketControl.instance.spx_propIconList[getBoxPropIndex];

    }

    /// <summary>
    /// Reacts only to the Spine event named "end". It gives one prop at the index last drawn by
    /// showBaoxiang plus BoxRewardCoin gold, then reports the chest to analytics.
    /// </summary>
    private void BoxAnimationState_Event(Spine.TrackEntry trackEntry, Spine.Event e) {
        if (e.Data.Name == "end") {
            if (MusicControl.instance) {
                MusicControl.instance.playSound(SoundName.ui_getreward);
            }
            anim_getBoxRes.Play("GetResBox Animation");//获得道具的窗口动画
            GameBean.playerProp[getBoxPropIndex]++;
            GameBean.addPlayerGolds(BoxRewardCoin, true);
            TRPlatform.FirebaseTrackResEvent(ADPlatform.FireBase_GetGoldChest, BoxRewardCoin + "");////统计Firebase宝箱获取的金币来源 
            TRPlatform.FirebaseResSource(BoxRewardCoin, ADPlatform.FireBase_GetGoldChest, "GoldChest");////统计firebase获取的金币来源
            TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_Openchest_Event, ADPlatform.FireBase_Openchest_Event);//Adjust开宝箱事件
            TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_Openchest_User, ADPlatform.FireBase_Openchest_User);//Adyust开箱子用户事件

        }
    }

    /// <summary>
    /// 点击开箱获得道具后的显示窗口关闭按钮,关闭窗口.
    /// </summary>
    public void click_tapContuine() {
        p_getBoxRes.SetActive(false);
        // Unsubscribes before the next chest opens, so one later "end" event does not grant
        // through a leftover subscription.
        spine_box.AnimationState.Event -= BoxAnimationState_Event;
        anim_getBoxRes.Play("GetResBox Animation Close");
        spine_box.AnimationState.SetAnimation(0, "baoxiangkai", false);
    }

    /// <summary>
    /// 点击开宝箱,根据免费或钥匙模式分流.
    /// </summary>
    /// <param name="isVideoOpen">If set to <c>true</c> is video open.</param>
    public void click_getBaoxiang(bool isVideoOpen) {
        if (isVideoOpen) {//看视频开宝箱
            // With the SDK, old FinishWatchVideo handlers are cleared before showBaoxiang is
            // added, so only the chest runs when this video finishes. The return skips the rest of
            // the method while the video plays.
            if (FrameworkInit.instance.isUseSdk) {//启用sdk
                if (TRPlatform.HasVideo(ADPlatform.PAGE_CHEST)) {
                    isVideoOpenBox = true;
                    TRPlatform.cleanFinishWatchVideo();
                    TRPlatform.FinishWatchVideo += showBaoxiang;
                    TRPlatform.ShowVideo(ADPlatform.PAGE_CHEST,true);
                    TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_TotalRewardAds_Event, ADPlatform.FireBase_TotalRewardAds_Event);//Adjust总激励视频
                    return;
                } else {
                    // No chest video is loaded: a tip is shown and no keys are spent.
                    TipsControl.instance.showNoAdsTips();
                }
            } else {
                // Without the SDK the chest opens at once as a video open, so the four-key charge
                // in showBaoxiang still applies.
                isVideoOpenBox = true;
                showBaoxiang();
            }
           
        } else {//钥匙开宝箱
            // A key chest costs five keys; e.g. 12 keys becomes 7 and the button stays lit, while
            // 7 becomes 2 and the button turns grey.
            if (GameBean.playerKeyNum >= 5) {
                if (MusicControl.instance) {
                    MusicControl.instance.playSound(SoundName.open_box);
                }
                GameBean.playerKeyNum -= 5;
                if (GameBean.playerKeyNum < 5) {
                    b_keyBox.GetComponent<Image>().material = FrameworkInit.instance.mat_grey;
                    spine_boxButton.AnimationState.SetAnimation(0, "jingzhi", true);
                } else {//钥匙数量大于等于5时,高亮显示按钮
                    b_keyBox.GetComponent<Image>().material = null;
                    spine_boxButton.AnimationState.SetAnimation(0, "kekai", true);
                }
                t_keyNum.text = GameBean.playerKeyNum + "/5";
                isVideoOpenBox = false;//钥匙开箱, 不再扣未看完视频的钥匙
                showBaoxiang();
            } else {
                // Too few keys: only the locked-chest sound plays and nothing changes.
                if (MusicControl.instance) {
                    MusicControl.instance.playSound(SoundName.unopen_box);
                }
            }
        }
    }

    /// <summary>
    /// 免费宝箱cd时间倒计时.
    /// </summary>
    /// <returns>The free box cd cut down.</returns>
    IEnumerator adsFreeBoxCdCutDown() {
        //cd时锁住按钮
        t_boxFreeCdTime.transform.parent.gameObject.SetActive(true);
        // The free button is hidden for as long as the countdown label is shown.
        b_freeBox.SetActive(false);
        // Recomputed every second from GameBean.dt_FreeBoxCd minus now. Once past the deadline the
        // span is negative, so the label is pinned to 00:00:00.
        TimeSpan ts = GameBean.dt_FreeBoxCd - System.DateTime.Now;
        while (ts.TotalSeconds > 0) {
            ts = GameBean.dt_FreeBoxCd - System.DateTime.Now;
            t_boxFreeCdTime.text = ts.Hours.ToString("00") + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
            if (ts.TotalSeconds < 0) {
                t_boxFreeCdTime.text = "00:00:00";
            }
            yield return new WaitForSeconds(1);
        }
        if (ts.TotalSeconds < 0) {
            t_boxFreeCdTime.text = "00:00:00";
            //cd毕,显示并解锁免费按钮
            if (TRPlatform.HasVideo(ADPlatform.PAGE_CHEST)) {
                t_boxFreeCdTime.transform.parent.gameObject.SetActive(false);
                b_freeBox.SetActive(true);
                //点亮cd时间
                spine_boxButton.AnimationState.SetAnimation(0, "kekai", true);
            } else if (GameBean.playerKeyNum < 5) {
                t_boxFreeCdTime.transform.parent.gameObject.SetActive(false);
                b_freeBox.SetActive(true);
                //钥匙时间走完,点亮宝箱
                spine_boxButton.AnimationState.SetAnimation(0, "kekai", true);
            }
        }
    }
    #endregion

    #region 看广告获得奖励0:03:10
    /// <summary>
    /// 初始化广告按钮,显示cd时间.
    /// </summary>
    private void initAds() {
        // The free-coin video button is visible only with the video entrance on and a free-coin
        // video loaded.
        b_video.SetActive(TRPlatform.isShowVideoEnter() && TRPlatform.HasVideo(ADPlatform.PAGE_FREECOIN));
        // The cooldown is shown as mm:ss from the Minutes and Seconds parts of adsCdTime minus
        // now.
        TimeSpan ts2 = GameBean.adsCdTime - System.DateTime.Now;
        t_adsCd.text = ts2.Minutes.ToString("00") + ":" + ts2.Seconds.ToString("00");
        // At or past the cooldown end, the label shows the localized "key_claim" text and the hint
        // dot; otherwise the countdown coroutine keeps the label updated.
        if (ts2.TotalSeconds <= 0) {
            t_adsCd.text = LanguageMananger.getText("key_claim");
            i_pointAds.SetActive(true);
        } else {
            StartCoroutine(adsCdCutDown());

        }
    }

    /// <summary>
    /// 点击广告奖励按钮.
    /// </summary>
    public void click_getAdsReward() {
        if (MusicControl.instance) {
            MusicControl.instance.playSound(SoundName.ui_click);
        }
        TimeSpan ts2 = GameBean.adsCdTime - System.DateTime.Now;
        // The click does nothing while the cooldown is still running.
        if (ts2.TotalSeconds > 0) {
            return;
        }
        if (FrameworkInit.instance.isUseSdk) {
            if (TRPlatform.HasVideo(ADPlatform.PAGE_FREECOIN)) {
                // Clearing the old handlers makes getReward the only callback for this video.
                TRPlatform.cleanFinishWatchVideo();
                TRPlatform.FinishWatchVideo += getReward;
                TRPlatform.ShowVideo(ADPlatform.PAGE_FREECOIN,true);
                TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_ClickDailyAD);
                TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_UIAds_Event, ADPlatform.FireBase_UIAds_Event);//AdjustUI广告事件
                TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_UIAds_User, ADPlatform.FireBase_UIAds_User);//AdjustUI广告用户事件
                TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_TotalRewardAds_Event, ADPlatform.FireBase_TotalRewardAds_Event);//Adjust总激励视频

            } else {
                TipsControl.instance.showNoAdsTips();
            }
        } else {
            getReward();
        }
    }

    /// <summary>
    /// 广告奖励具体内容.
    /// </summary>
    private void getReward() {
        StopCoroutine("adsCdCutDown");
        int[][] showAdsReward = null;
       
        TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_FinishDailyAD);
        TRPlatform.FirebaseTrackResEvent(ADPlatform.FireBase_GetGoldDailyAD, "10");///统计Firebase每日UI广告获取的金币数量
        // Each daily ad claim adds 10 gold; the analytics calls around it report the same amount.
        GameBean.addPlayerGolds(10, false);
        TRPlatform.FirebaseResSource(10, ADPlatform.FireBase_GetGoldDailyAD, "GoldDailyAD");////统计firebase获取的金币来源
        // Each row is a pair handed to TipsControl.showGetRes; getFlyReward uses the same two-int
        // shape with a prop index and a count of 1.
        showAdsReward = new int[][] { new int[] { 6, 10 } };
        TipsControl.instance.showGetRes(showAdsReward);
        // The counter is not reset here, so watches 1–4 set no cooldown, and the fifth and every
        // later claim sets a three-minute cooldown starting now.
        GameBean.adsWatchValues++;

        if (GameBean.adsWatchValues >= 5) {
            GameBean.adsCdTime = System.DateTime.Now.AddMinutes(3);
        }
        // initAds checks the cooldown again: a new cooldown starts the countdown, otherwise the
        // label goes back to the claim text.
        initAds();
        GameBean.saveAdValuesData();
        GameBean.savePlayerData();
    }
    /// <summary>
    /// 广告cd时间倒计时.
    /// </summary>
    /// <returns>The cd cut down.</returns>
    IEnumerator adsCdCutDown() {
        // Hides the hint dot, then refreshes the label every second. The claim text and dot return
        // only once the span has gone below zero.
        TimeSpan ts = GameBean.adsCdTime - System.DateTime.Now;
        i_pointAds.SetActive(false);
        while (ts.TotalSeconds > 0) {
            ts = GameBean.adsCdTime - System.DateTime.Now;
            t_adsCd.text = ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
            yield return new WaitForSeconds(1);
        }
        if (ts.TotalSeconds < 0) {
            t_adsCd.text = LanguageMananger.getText("key_claim");
            i_pointAds.SetActive(true);
        }
    }
    #endregion

    /// <summary>
    /// 多语言.
    /// </summary>
    public void updateText() {
        // Only the claim text needs translating; a running countdown label holds only digits and
        // is left as it is.
        TimeSpan ts2 = GameBean.adsCdTime - System.DateTime.Now;
        if (ts2.TotalSeconds < 0) {
            t_adsCd.text = LanguageMananger.getText("key_claim");
            i_pointAds.SetActive(true);
        }
    }
    /// <summary>
    /// 刷新漂浮按钮中的提示图标是否显示
    /// </summary>
    /// <param name="isShow">If set to <c>true</c> is show.</param>
    public void showFlyPoint(bool isShow) {
        i_FlyPoint.SetActive(isShow);
    }
    /// <summary>
    /// 动画移动漂浮按钮.
    /// </summary>
    public void actionButtonFly() {
        // Puts the button at leftPoint and moves it linearly to rightPoint over flyTime seconds
        // after an integer delay of 5–9 seconds. OnComplete calls this method again, so the flight
        // repeats.
        b_adsFlyButton.gameObject.SetActive(false);
        b_adsFlyButton.position = leftPoint.position;//动画起点
        b_adsFlyButton.DOMove(rightPoint.position, flyTime).SetEase(Ease.Linear).SetDelay(UnityEngine.Random.Range(5, 10)).OnComplete(delegate () {
            actionButtonFly();
        });//动画终点
    }
    /// <summary>
    /// 打开漂浮按钮面板.
    /// </summary>
    public void click_showFlyPanel() {
        if (MusicControl.instance) {
            MusicControl.instance.playSound(SoundName.ui_click);
        }

        // Registers the panel in FrameworkInit.closeList with click_closeFlyPanel, so the
        // framework's close handling can shut it.
        FrameworkInit.closeList.Add(new CloseFunc(p_flyAds, click_closeFlyPanel));
        p_flyAds.SetActive(true);
        // The flight pauses while the panel is open, and click_closeFlyPanel resumes it with
        // DOPlay.
        b_adsFlyButton.DOPause();
    }
    /// <summary>
    /// 关闭漂浮按钮面板.
    /// </summary>
    public void click_closeFlyPanel() {
        if (MusicControl.instance) {
            MusicControl.instance.playSound(SoundName.ui_click);
        }

        p_flyAds.SetActive(false);
        b_adsFlyButton.DOPlay();
    }
    /// <summary>
    /// 点击领取漂浮按钮奖励.
    /// </summary>
    public void click_getAdsFlyReward() {
        if (MusicControl.instance) {
            MusicControl.instance.playSound(SoundName.ui_click);
        }

        if (FrameworkInit.instance.isUseSdk) {
            if (TRPlatform.HasVideo(ADPlatform.PAGE_FREE)) {
                TRPlatform.cleanFinishWatchVideo();
                TRPlatform.FinishWatchVideo += getFlyReward;
                TRPlatform.ShowVideo(ADPlatform.PAGE_FREE,true);
                TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_ClickFloatPackAD);
                TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_TotalRewardAds_Event, ADPlatform.FireBase_TotalRewardAds_Event);//Adjust总激励视频

            } else {
                TipsControl.instance.showNoAdsTips();
            }
        } else {
            getFlyReward();
        }
    }
    /// <summary>
    /// 漂浮按钮领取具体奖励内容(道具).
    /// </summary>
    private void getFlyReward() {
        p_flyAds.SetActive(false);
        int[][] showAdsReward = null;
        TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_FinishFloatPackAD);
        // The integer Range excludes 6, so one of props 0–5 gains one.
        int randomAds = UnityEngine.Random.Range(0, 6);//生成一个0，1，2，3，4,5
        GameBean.playerProp[randomAds]++;
        showAdsReward = new int[][] { new int[] { randomAds, 1 } };
        TipsControl.instance.showGetRes(showAdsReward);
        GameBean.savePlayerData();
        p_flyAds.SetActive(false);
        // DOKill(false) stops the tween without completing it, so its OnComplete does not start a
        // second loop; actionButtonFly then restarts the flight from leftPoint.
        b_adsFlyButton.DOKill(false);
        b_adsFlyButton.gameObject.SetActive(false);
        actionButtonFly();
    }
    /// <summary>
    /// 打开转盘.
    /// </summary>
    public void click_openAwheel() {
        if (MusicControl.instance) {
            MusicControl.instance.playSound(SoundName.ui_click);
        }
        LoadScene.loadSceneAdd(SceneName.Awheel.ToString());
    }
    /// <summary>
    /// 打开无尽模式.
    /// </summary>
    public void click_openEndless() {
        if (MusicControl.instance) {
            MusicControl.instance.playSound(SoundName.ui_click);
        }
        LoadScene.loadSceneAdd(SceneName.Endless.ToString());
    }
    /// <summary>
    /// 打开获取无尽模式门票.
    /// </summary>
    public void show_getEndlessTicket() {
        MarketControl.instance.show_getFreeEndless();
    }
    /// <summary>
    /// 更新无尽模式门票.
    /// </summary>
    public void updateEndlessTicket() {
        // Shows current over maximum tickets, e.g. "2/5".
        t_endlessTicket.text = GameBean.endlessEnterTicket + "/" + GameBean.endlessEnterTicketMax;
    }
    public void click_showYangcheng() {
        if (MusicControl.instance) {
            MusicControl.instance.playSound(SoundName.ui_click);
        }
        LoadScene.loadSceneAdd(SceneName.YangCheng.ToString());
    }
    /// <summary>
    /// logicDisableAdsButton
    /// </summary>
    /// <returns></returns>
    IEnumerator logicDisableAdsButton() {
        // Every five seconds, greys or restores the free chest's images and texts to match chest
        // video availability. It does the same for the daily ad button's images while its hint dot
        // is visible, and shows the wheel hint only while a turntable video is loaded.
        while (true) {
            if (b_freeBox.activeSelf) {
                Image[] spx_images = b_freeBox.GetComponentsInChildren<Image>();
                Text[] spx_texts = b_freeBox.GetComponentsInChildren<Text>();
                if (TRPlatform.HasVideo(ADPlatform.PAGE_CHEST)) {
                    foreach (Image spx in spx_images) {
                        spx.material = null;
                    }
                    foreach (Text t in spx_texts) {
                        t.material = null;
                    }
                } else {
                    foreach (Image spx in spx_images) {
                        spx.material = FrameworkInit.instance.mat_grey;
                    }
                    foreach (Text t in spx_texts) {
                        t.material = FrameworkInit.instance.mat_grey;
                    }
                }
            }
            if (i_pointAds.activeInHierarchy) {
                Image[] spx_images = b_video.GetComponentsInChildren<Image>();
                if (TRPlatform.HasVideo(ADPlatform.PAGE_FREECOIN)) {
                    foreach (Image spx in spx_images) {
                        spx.material = null;
                    }
                } else {
                    foreach (Image spx in spx_images) {
                        spx.material = FrameworkInit.instance.mat_grey;
                    }
                }
            }
            if (TRPlatform.HasVideo(ADPlatform.PAGE_TURNTABLE)) {
                if (!i_awheelPoint.activeSelf)
                    i_awheelPoint.SetActive(true);
            } else {
                if (i_awheelPoint.activeSelf)
                    i_awheelPoint.SetActive(false);
            }
            yield return new WaitForSeconds(5);
        }
    }
}
