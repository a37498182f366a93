/*
 * Drives the in-game heads-up display for a ball-line level: score and star progress, the three
 * in-game props, pause, revive, and the win and lose panels. Start reads the current level from
 * the BonuseCenter found on "Main Camera", applies skins, music and analytics, and subscribes the
 * Spine animation callbacks. Gameplay code then pushes scores through setScores and calls showWin,
 * showWinEndless, showLose or showReborn. Pausing and resuming go through the static isGamePause
 * flag: pauseBall keeps each line's BaseSpeed at zero, and continueBall restores it from
 * saveBaseSpeed. Prop effects take effect only when their animation completes, and isPlayAnimation
 * blocks a second prop until then.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
using DG.Tweening;

public class GameHUDControl : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so other scripts can reach the HUD of the loaded game scene; a later instance
    /// replaces the earlier one.
    /// </summary>
    public static GameHUDControl instance;
    /// <summary>
    /// Read in Start to pick the background track: 0 to 6 map to chapters 1 to 7, and any other
    /// value falls back to chapter 1.
    /// </summary>
    public static int chapterIndex = 0;
    [HideInInspector]
    public int getBuffCoin;

    public GameObject view_ads_win;
    public GameObject view_ads_fail;
    [Header("UI得分板")]
	public GameObject view_scores;
    [Header("UI技能按钮面板")]
    public GameObject view_skills;
    [Header("得分用:")]
    public int Score_OneBall = 12;
    public int Score_Bonuse = 12;
    public float Score_Combo = 0.25f;
    /// <summary>
    /// Counts completed revives; showReborn uses 0 to mean the first revive offer, priced at 100.
    /// </summary>
    public int endBackNum = 0;
    [HideInInspector]
    public BonuseCenter currentBonuseCenter;
    public GameObject scoresText;
    public GameObject coinView;
    public GameObject p_moveBack;
    public GraphicRaycaster graphicRaycaster;
    public delegate void NoArgeFunction();
    /// <summary>
    /// Static hook that delegateStopAllCoroutunes invokes when it is non-null; other scripts
    /// register on it.
    /// </summary>
    public static NoArgeFunction EndStopAllCoroutunes;
    /// <summary>
    /// Shared pause flag: pauseBall loops while it is true, continueBall and click_cancelMoveBack
    /// clear it, and OnDestroy resets it so a new scene does not start paused.
    /// </summary>
    public static bool isGamePause = false;

    [HideInInspector]
    public static bool[] prop_select = new bool[3];//游戏外选中的道具

    public Image i_progress;
    public Image[] i_stars;
    [HideInInspector]
    public LevelData levelData;
    [HideInInspector]
    public LevelBean levelBean;
    public Text t_scores;
    private int currLevelStar;
    /// <summary>
    /// Static copy of levelData.gameMode taken in Start; mode 3 hides the score and skill panels,
    /// forces three stars on a win, and makes replay and next load the Game scene directly.
    /// </summary>
    public static int gameMode = 0;

    public GameObject ps_start;
    public GameObject ps_end;

    [Header("球用:")]
    public GameObject DestroyBall;
    public GameObject MultiBall;
    public GameObject ChuanTouBall;
    public GameObject BombBall;
    public GameObject BallEnd;
    public Sprite[] spx_dongkou_list;

    public static bool isLose = false;
    /// <summary>
    /// One flag per endless difficulty step, allocated only in Endless mode and set once its score
    /// threshold is passed, so each step applies only once.
    /// </summary>
    private bool[] endlessDiff;

    //当前关卡ID,如果是无尽模式就是当前难度ID
    private int _currentLevelID;

    [Header("技能")]
    public GameObject[] i_addProp;
    public Text[] t_propNum;
    public SkeletonGraphic spine_propEffTimeBack;
    public SkeletonGraphic spine_propEffBomb;
    public SkeletonGraphic spine_propEffDestroySameColorBall;
    /// <summary>
    /// True while a prop animation plays; each completion handler clears it, and every prop click
    /// is ignored until then.
    /// </summary>
    private bool isPlayAnimation;

    [Header("无尽模式:")]
    public SkeletonGraphic spine_winEndless;
    public GameObject p_winEndless;
    public GameObject i_keyEndless;
    public Text t_goldEndlessNum;
    
    [Header("星数判断:")]
    public int winEndlessScores_1 = 2500;
    [Header("星数判断:")]
    public int winEndlessScores_2 = 5000;
    [Header("星数判断:")]
    public int winEndlessScores_3 = 7500;
    [Header("星数判断:")]
    public int winEndlessScores_4 = 10000;
    [Header("星数判断:")]
    public int winEndlessScores_5 = 12500;

    [Header("0~1星奖励:")]
    public int winEndlessGold_1 = 5;
    [Header("2~4星奖励:")]
    public int winEndlessGold_2 = 15;
    [Header("5星奖励:")]
    public int winEndlessGold_3 = 30;
    [Header("5星以后多得多少分开始计算额外奖励:")]
    public int winEndlessGold_more = 500;
    [Header("5星以后额外奖励:")]
    public int winEndlessGold_Add = 10;
    [Header("最高获得金币:")]
    public int winEndlessGold_AddMax = 150;


    [Header("游戏结束")]
    public GameObject p_win;
	public GameObject p_lose;
    public GameObject i_key;
    public GameObject b_next;

    public GameObject b_doubleAds;
    public GameObject b_noAds;
    public Image i_prop1;
    public Image i_prop2;
    public Text t_goldNum;
    public Text t_scoresEnd;
    public SkeletonGraphic spine_win, spine_lose;
    public GameObject view_win_infor;
    public GameObject view_lose_infor;

    /// <summary>
    /// Rolled in showWin with Random.Range(0, 6), so each holds 0 to 5.
    /// </summary>
    private int _getProp1Index = 0;
    private int _getProp2Index = 0;

    [Header("暂停")]
    public GameObject p_pause;
    public Toggle toggle_music;
    public Toggle toggle_sound;

    [Space(10)]
    public Text t_rebornNum;

    [Space(10)]
    public Text t_revivePrice;
    public GameObject b_freeRevive;
    public GameObject b_goldRevive;
    public GameObject b_closeRevive;
    /// <summary>
    /// The revive cost last shown; showReborn grows it from its previous value, and click_revive
    /// charges exactly this amount.
    /// </summary>
    private int goldReviveNum = 0;
    private int curRevivePrice;

    [Header("测试用:")]
    public GameObject b_toWin;
    [Header("测试用:")]
    public GameObject b_toNext;
    public Text t_levelID;


    void Awake()
    {
        // Ad panels show unless GameBean.isAdState equals 1; disableAdsButton hides both later on.
        instance = this;
        transform.position = new Vector3(0, 20, 0);
        view_ads_win.SetActive(GameBean.isAdState!=1);
        view_ads_fail.SetActive(GameBean.isAdState != 1);
    }

    public void disableAdsButton() {
        view_ads_win.SetActive(false);
        view_ads_fail.SetActive(false);
    }

    public void addBuffCoin(int value) {
        getBuffCoin += value;
    }

    // Use this for initialization
    void Start()
    {
        // The rest of Start and all prop, pause and revive code read the level through
        // currentBonuseCenter.currentCop, so a camera named "Main Camera" must carry a
        // BonuseCenter.
        currentBonuseCenter = GameObject.Find("Main Camera").GetComponent<BonuseCenter>();
        endBackNum = 0;
        getBuffCoin = 0;
        isLose = false;
        t_scores.text = "0";

        // Skill index 1 raises the score rewards through GameBean.getSkillValue, and the result is
        // truncated to int.
        if (GameBean.skill_select_index == 1)
        {
            Score_OneBall = (int)GameBean.getSkillValue(Score_OneBall, true);
            Score_Bonuse = (int)GameBean.getSkillValue(Score_Bonuse, true);
        }

        // One tracking event per pre-selected prop, plus a shared per-level event, numbered from
        // 1.
        if (prop_select[0])
        {
            TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_UseItem_1);
            TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_UseItem123In_Level_N + (GameBean.currentLevelID + 1));
        }
        if (prop_select[1])
        {
            TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_UseItem_2);
            TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_UseItem123In_Level_N + (GameBean.currentLevelID + 1));
        }
        if (prop_select[2])
        {
            TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_UseItem_3);
            TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_UseItem123In_Level_N + (GameBean.currentLevelID + 1));
        }
        
		// The end panels are switched on here and off again near the end of Start, after the Spine
		// callbacks have been attached.
		p_win.SetActive(true);
        p_lose.SetActive(true);
        p_winEndless.SetActive(true);

        initDebug();

        if (MusicControl.instance)
            switch (chapterIndex)
            {
                case 0:
                    MusicControl.instance.playMusic(MusicName.bg_chapter1);
                    break;
                case 1:
                    MusicControl.instance.playMusic(MusicName.bg_chapter2);
                    break;
                case 2:
                    MusicControl.instance.playMusic(MusicName.bg_chapter3);
                    break;
                case 3:
                    MusicControl.instance.playMusic(MusicName.bg_chapter4);
                    break;
                case 4:
                    MusicControl.instance.playMusic(MusicName.bg_chapter5);
                    break;
                case 5:
                    MusicControl.instance.playMusic(MusicName.bg_chapter6);
                    break;
                case 6:
                    MusicControl.instance.playMusic(MusicName.bg_chapter7);
                    break;
                default:
                    MusicControl.instance.playMusic(MusicName.bg_chapter1);
                    break;
            }

        _currentLevelID = GameBean.currentLevelID;
        print("_currentLevelID="+ _currentLevelID);

        // levelData is the object held by currentCop, not a copy, so the video-mode threshold
        // overrides below change it in place.
        levelData = currentBonuseCenter.currentCop._levelData;
        if (GameBean.selectGameMode == GameMode.Level)
        {
            // levelBean stays unset outside Level mode or when no list is loaded; showWin reads
            // levelBean.levelStar and so needs Level mode.
            if (GameBean.levelBeanList != null && _currentLevelID >= 0)
            {
                levelBean = GameBean.levelBeanList[_currentLevelID];
            }

            TRPlatform.FirebaseTrackLevelEvent(ADPlatform.FireBase_EnterGamelevel_N, (_currentLevelID + 1) + "");

            // The PlayerPrefs flag makes the per-user entry event fire only the first time this
            // level is entered on this device, for example key "enterLevel5" for index 4.
            if (PlayerPrefs.GetInt("enterLevel" + (_currentLevelID + 1), 0) == 0)
            {
                TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_EnterGameUser_Level_N + (_currentLevelID + 1));
                PlayerPrefs.SetInt("enterLevel" + (_currentLevelID + 1), 1);
            }
        }
        else if (GameBean.selectGameMode == GameMode.Endless)
        {
            TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_EnterEndlessLevel_N + (_currentLevelID + 1));
            if (PlayerPrefs.GetInt("enterEndlessLevel" + (_currentLevelID + 1), 0) == 0)
            {
                TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_EndlessUser_Level_N + (_currentLevelID + 1));
                PlayerPrefs.SetInt("enterEndlessLevel" + (_currentLevelID + 1), 1);
            }
        }

        // Star marker positions as fractions of the 3-star score. For example, with star1 = 100,
        // star2 = 200 and star3 = 300 on a 600-wide bar, the markers sit at x = 200 and x = 400.
        float star1Per = (float)levelData.star1 / levelData.star3;
        float star2Per = (float)levelData.star2 / levelData.star3;

        if (FrameworkInit.instance && FrameworkInit.instance.isVideoShowMode)
        {
            levelData.star3 = 300;
            levelData.star2 = 200;
            levelData.star1 = 100;
            star1Per = (float)levelData.star1 / levelData.star3;
            star2Per = (float)levelData.star2 / levelData.star3;
        }

        gameMode = levelData.gameMode;

        // Mode 3 levels have no score board and no prop buttons.
        if (gameMode == 3)
        {
            view_scores.SetActive(false);
            view_skills.SetActive(false);
        }

        i_progress.fillAmount = 0;

        (i_stars[0].transform.parent as RectTransform).anchoredPosition = new Vector2(i_progress.rectTransform.sizeDelta.x * star1Per, -13.7f);
        (i_stars[1].transform.parent as RectTransform).anchoredPosition = new Vector2(i_progress.rectTransform.sizeDelta.x * star2Per, -13.7f);

        if (GameBean.selectGameMode == GameMode.Endless)
        {
            i_stars[3].transform.parent.gameObject.SetActive(true);
            i_stars[4].transform.parent.gameObject.SetActive(true);
            // The loop stops one short of the last marker, so with five stars it places indices 0
            // to 3 at 20%, 40%, 60% and 80% of the bar width, because 500 × (i + 1) / 2500 for i =
            // 0 gives 0.2.
            for (int i = 0; i < i_stars.Length - 1; i++)
            {
                (i_stars[i].transform.parent as RectTransform).anchoredPosition = new Vector2(i_progress.rectTransform.sizeDelta.x * (500 * (i + 1) / 2500f), -13.7f);
            }
            endlessDiff = new bool[GameData.instance.endlessLevelDiffData.Count];
        }

        // All star icons start hidden; setScores turns them on one by one as thresholds are
        // crossed.
        for (int i = 0; i < i_stars.Length; i++)
        {
            i_stars[i].gameObject.SetActive(false);
        }

        // t_scores.text was set to "0" above, so the tween in setScores can parse it as an
        // integer.
        setScores(0);

        int playerSkinID = 0;
        int skinID = 0;
        // The selected skin is the first index whose state equals SkinState.selected; with no
        // match, or a null array, index 0 is used.
        if (GameBean.skin_state_d != null) {
            for (int i = 0; i < GameBean.skin_state_d.Length; i++)
            {
                if (GameBean.skin_state_d[i] == (int)SkinState.selected)
                {
                    skinID = i;
                    break;
                }
            }
        }
        if (GameBean.skin_state_p != null) {
            for (int i = 0; i < GameBean.skin_state_p.Length; i++)
            {
                if (GameBean.skin_state_p[i] == (int)SkinState.selected)
                {
                    playerSkinID = i;
                    break;
                }
            }
        }
        // skinID indexes spx_dongkou_list directly, so the list needs an entry for every hole-skin
        // index.
        GameObject.Find("Finish Base").GetComponent<SpriteRenderer>().sprite = spx_dongkou_list[skinID];
        if (GameObject.Find("Finish Base (1)"))
        {
            GameObject.Find("Finish Base (1)").GetComponent<SpriteRenderer>().sprite = spx_dongkou_list[skinID];
        }
        

        Transform player = GameObject.Find("Player_base").transform;
        // Only the Player_base child at the selected player skin index stays active.
        for (int i = 0; i < player.childCount; i++)
        {
            player.GetChild(i).gameObject.SetActive(false);
        }
        player.GetChild(playerSkinID).gameObject.SetActive(true);
      

        spine_propEffTimeBack.gameObject.SetActive(true);
        spine_propEffBomb.gameObject.SetActive(true);
        spine_propEffDestroySameColorBall.gameObject.SetActive(true);

        // These handlers are attached once and fire for every later prop use; they filter on the
        // animation name.
        spine_propEffTimeBack.AnimationState.Complete += _TimeBackComplete;
        spine_propEffBomb.AnimationState.Complete += _BombComplete;
        spine_propEffDestroySameColorBall.AnimationState.Complete += _DestroySameColorBallComplete;

        spine_propEffTimeBack.gameObject.SetActive(false);
        spine_propEffBomb.gameObject.SetActive(false);
        spine_propEffDestroySameColorBall.gameObject.SetActive(false);

        // spine_win and spine_winEndless share the star sound handler, but only spine_win gets the
        // completion handler that reveals the win details.
        spine_win.AnimationState.Event += win_starSound_Event;
        spine_win.AnimationState.Complete += win_starSound_Complete;

        spine_lose.AnimationState.Complete += lose_Complete;

        spine_winEndless.AnimationState.Event += win_starSound_Event;

        initSkill();
        // UI raycasts stay off until something calls EnableGraphicRaycaster.
        graphicRaycaster.enabled = false;
        p_pause.SetActive(false);
        p_moveBack.SetActive(false);
        p_win.SetActive(false);
		p_lose.SetActive(false);
        p_winEndless.SetActive(false);

        toggle_music.isOn = GameBean.isMusicOn == 1;
        toggle_sound.isOn = GameBean.isSoundOn == 1;

        toggle_music.onValueChanged.AddListener(delegate (bool isOn) { showMusicSwitch(isOn); });
        toggle_sound.onValueChanged.AddListener(delegate (bool isOn) { showSoundSwitch(isOn); });

        // Charges one unit of each chosen pre-game prop and clamps the count at zero, then saves,
        // so the cost is paid as soon as the level starts.
        for (int i = 0; i < prop_select.Length; i++)
        {
            if (prop_select[i])
            {
                GameBean.playerProp[i]--;
            }
            if (GameBean.playerProp[i] < 0)
            {
                GameBean.playerProp[i] = 0;
            }
        }
        GameBean.savePlayerData();
    }




    public void setScores(int scores)
    {
        // Kills any running fill tween so rapid score updates do not stack.
        i_progress.DOKill();

        if (GameBean.selectGameMode == GameMode.Level)
        {
            // Fill is the score over the 3-star score. The star checks only turn icons on, so a
            // star never goes out once lit. If one call jumps from 0 past star3, all three blocks
            // run and currLevelStar ends at 3.
            i_progress.DOFillAmount((float)scores / levelData.star3, 0.3f);
            if (!i_stars[0].gameObject.activeSelf && scores >= levelData.star1)
            {
                i_stars[0].gameObject.SetActive(true);
                currLevelStar = 1;
            }
            if (!i_stars[1].gameObject.activeSelf && scores >= levelData.star2)
            {
                i_stars[1].gameObject.SetActive(true);
                currLevelStar = 2;
            }
            if (!i_stars[2].gameObject.activeSelf && scores >= levelData.star3)
            {
                i_stars[2].gameObject.SetActive(true);
                currLevelStar = 3;
            }
        }
        else if (GameBean.selectGameMode == GameMode.Endless)
        {
            // In Endless mode the bar fills over winEndlessScores_5. For example, 6,250 points
            // gives a fill of 0.5 with the defaults.
            i_progress.DOFillAmount((float)scores / winEndlessScores_5, 0.3f);

            if (!i_stars[0].gameObject.activeSelf && scores >= winEndlessScores_1)
            {
                i_stars[0].gameObject.SetActive(true);
                currLevelStar = 1;
            }
            if (!i_stars[1].gameObject.activeSelf && scores >= winEndlessScores_2)
            {
                i_stars[1].gameObject.SetActive(true);
                currLevelStar = 2;
            }
            if (!i_stars[2].gameObject.activeSelf && scores >= winEndlessScores_3)
            {
                i_stars[2].gameObject.SetActive(true);
                currLevelStar = 3;
            }
            if (!i_stars[3].gameObject.activeSelf && scores >= winEndlessScores_4)
            {
                i_stars[3].gameObject.SetActive(true);
                currLevelStar = 4;
            }
            if (!i_stars[4].gameObject.activeSelf && scores >= winEndlessScores_5)
            {
                i_stars[4].gameObject.SetActive(true);
                currLevelStar = 5;
            }

            // The break applies at most one new difficulty step per call. A jump across two
            // thresholds applies the second step on the next setScores call.
            for (int i = 0; i < endlessDiff.Length; i++)
            {
                if (!endlessDiff[i] && scores>= GameData.instance.endlessLevelDiffData[i].score)
                {
                    endlessDiff[i] = true;
                    setBallColorDiff(i);
                    break;
                }
            }

        }

        // Killing the old text tween first makes the count start from the number currently shown.
        // The getter parses the label, so t_scores.text must always hold a plain integer.
        t_scores.DOKill();
        DOTween.To(() => int.Parse(t_scores.text), v => t_scores.text = v + "", scores, 0.3f)
            .SetEase(Ease.OutExpo)
            .OnComplete(() =>
            {
                // On the endless channel the displayed score is sent once the count-up finishes.
                if (GameBean.selectGameMode == GameMode.Endless && FrameworkInit.isEndlessChannel)
                {
                    TRPlatform.SendGamingInfoWeek(0, t_scores.text);
                }
            });
    }

    private void setBallColorDiff(int diff) {
        for (int i = 0; i < currentBonuseCenter.currentCop.SetOfLines.Length; i++)
        {
            currentBonuseCenter.currentCop.SetOfLines[i].continueSameBallPer = GameData.instance.endlessLevelDiffData[diff].continueSameBallPer;
            currentBonuseCenter.currentCop.SetOfLines[i].BaseSpeed = GameData.instance.endlessLevelDiffData[diff].baseSpeed;
            if (GameBean.skill_select_index == 2)
            {
                currentBonuseCenter.currentCop.SetOfLines[i].BaseSpeed = GameBean.getSkillValue(currentBonuseCenter.currentCop.SetOfLines[i].BaseSpeed, false);
            }
            // saveBaseSpeed is what continueBall restores, so it must be updated here or a pause
            // would bring back the old speed.
            currentBonuseCenter.currentCop.SetOfLines[i].saveBaseSpeed = currentBonuseCenter.currentCop.SetOfLines[i].BaseSpeed;
            if (i== 0)
            {
                currentBonuseCenter.currentCop.SetOfLines[i].SetOfColorNum = GameData.instance.endlessLevelDiffData[diff].levelColorList1;
            }
            else if(i == 1)
            {
                currentBonuseCenter.currentCop.SetOfLines[i].SetOfColorNum = GameData.instance.endlessLevelDiffData[diff].levelColorList2;
            }
        }
        // Applies the new color settings to the lines.
        currentBonuseCenter.currentCop.resetBallColorNum();
    }

    void Update()
    {
    }

    public void EnableGraphicRaycaster()
    {
        graphicRaycaster.enabled = true;
    }

    public void delegateStopAllCoroutunes()
    {
        if (EndStopAllCoroutunes != null)
            EndStopAllCoroutunes();
    }


    void OnDestroy()
    {
        isGamePause = false;
    }

    public void initSkill() {
        // Covers the in-game props playerProp[3..]. Button i shows the add icon when prop i + 3 is
        // at zero, and shows the current count either way.
        for (int i = 0; i < GameBean.playerProp.Length - 3; i++)
        {
            if (GameBean.playerProp[i + 3] > 0)
            {
                i_addProp[i].SetActive(false);
            }
            else
            {
                i_addProp[i].SetActive(true);
            }
            t_propNum[i].text = GameBean.playerProp[i + 3] + "";
        }
    }

    //【道具】时间倒退
    public void click_timeBack()
    {
        // Each prop click is ignored when Player_off is -1, before guide step 9, or while another
        // prop animation plays.
        if (currentBonuseCenter.currentCop.Player_off == -1) return;
        //新手指引屏蔽道具按钮
        if (GuideManange.guideIndex < (int)GuideIndex.guide_9)
            return;

        if (isPlayAnimation) return;
        // Time-back is also refused while BonuseCenter is already moving balls back.
        if (currentBonuseCenter.Back_move) return;
        // During the guide the effect plays for free, and it advances the guide only at step 10.
        if (GuideManange.isDoGuide)
        {
            StartCoroutine(pauseBall());
            if (!MusicControl.isMute && GameBean.isSoundOn == 1)
            {
                if (GameObject.Find("Sound Center").GetComponent<SoundCenter>().Skill_use != null)
                    GameObject.Find("SC 9").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Sound Center").GetComponent<SoundCenter>().Skill_use);
            }
            isPlayAnimation = true;
            spine_propEffTimeBack.gameObject.SetActive(true);
            spine_propEffTimeBack.AnimationState.SetAnimation(0, "UI_daoju_daotui", false);
            if (GuideManange.guideIndex == (int)GuideIndex.guide_10)
                GuideManange.nextStep();
            return;
        }
        // The normal path pauses the lines, plays the animation and spends one prop. The rewind
        // itself happens in _TimeBackComplete. With no stock, it opens the market for prop 3
        // instead.
        if (GameBean.playerProp[3] > 0)
        {
            StartCoroutine(pauseBall());
            if (!MusicControl.isMute && GameBean.isSoundOn == 1)
            {
                if (GameObject.Find("Sound Center").GetComponent<SoundCenter>().Skill_use != null)
                    GameObject.Find("SC 9").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Sound Center").GetComponent<SoundCenter>().Skill_use);
            }
            isPlayAnimation = true;
            spine_propEffTimeBack.gameObject.SetActive(true);
            spine_propEffTimeBack.AnimationState.SetAnimation(0, "UI_daoju_daotui", false);
            GameBean.playerProp[3]--;
            TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_UseItem_4);
            TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_UseItem456In_Level_N+ (GameBean.currentLevelID + 1));
            initSkill();

            // Saves right away so the spent prop is not lost if the session ends mid-level.
            GameBean.savePlayerData();
        }
        else {
            if (MusicControl.instance)
                MusicControl.instance.playSound(SoundName.ui_click);
            MarketControl.instance.showBuyProp(3);
        }
    }

    //【道具】爆炸
    public void click_Bomb()
    {
        if (currentBonuseCenter.currentCop.Player_off == -1) return;
        //新手指引屏蔽道具按钮
        if (GuideManange.guideIndex < (int)GuideIndex.guide_9)
            return;

        if (isPlayAnimation) return;

        // Bomb is refused while a bomb ball is already present.
        if (currentBonuseCenter.currentCop.isHaveBoomBall()) return;

        if (GuideManange.isDoGuide)
        {
            StartCoroutine(pauseBall());
            if (!MusicControl.isMute && GameBean.isSoundOn == 1)
            {
                if (GameObject.Find("Sound Center").GetComponent<SoundCenter>().Skill_use != null)
                    GameObject.Find("SC 9").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Sound Center").GetComponent<SoundCenter>().Skill_use);
            }
            isPlayAnimation = true;
            spine_propEffBomb.gameObject.SetActive(true);
            spine_propEffBomb.AnimationState.SetAnimation(0, "UI_daoju_fanwei", false);
            if (GuideManange.guideIndex == (int)GuideIndex.guide_10)
                GuideManange.nextStep();
            return;
        }

        // Same flow as time-back, using prop 4 and the "UI_daoju_fanwei" animation; the effect
        // runs in _BombComplete.
        if (GameBean.playerProp[4] > 0)
        {
            StartCoroutine(pauseBall());
            if (!MusicControl.isMute && GameBean.isSoundOn == 1)
            {
                if (GameObject.Find("Sound Center").GetComponent<SoundCenter>().Skill_use != null)
                    GameObject.Find("SC 9").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Sound Center").GetComponent<SoundCenter>().Skill_use);
            }
            isPlayAnimation = true;
            spine_propEffBomb.gameObject.SetActive(true);
            spine_propEffBomb.AnimationState.SetAnimation(0, "UI_daoju_fanwei", false);
            GameBean.playerProp[4]--;
            TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_UseItem_5);
            TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_UseItem456In_Level_N + (GameBean.currentLevelID + 1));
            initSkill();

            GameBean.savePlayerData();
        }
        else
        {
            if (MusicControl.instance)
                MusicControl.instance.playSound(SoundName.ui_click);
            MarketControl.instance.showBuyProp(4);
        }
    }

    //【道具】消除同色球
    public void click_DestroySameColorBall()
    {
        if (currentBonuseCenter.currentCop.Player_off == -1) return;
        //新手指引屏蔽道具按钮
        if (GuideManange.guideIndex < (int)GuideIndex.guide_9)
            return;

        if (isPlayAnimation) return;
        if (GuideManange.isDoGuide)
        {
            StartCoroutine(pauseBall());
            if (!MusicControl.isMute && GameBean.isSoundOn == 1)
            {
                if (GameObject.Find("Sound Center").GetComponent<SoundCenter>().Skill_use != null)
                    GameObject.Find("SC 9").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Sound Center").GetComponent<SoundCenter>().Skill_use);
            }
            isPlayAnimation = true;
            spine_propEffDestroySameColorBall.gameObject.SetActive(true);
            spine_propEffDestroySameColorBall.AnimationState.SetAnimation(0, "UI_daoju_qusan", false);
            if (GuideManange.guideIndex == (int)GuideIndex.guide_10)
                GuideManange.nextStep();
            return;
        }

        // Same flow using prop 5 and "UI_daoju_qusan"; the effect runs in
        // _DestroySameColorBallComplete.
        if (GameBean.playerProp[5] > 0)
        {
            StartCoroutine(pauseBall());
            if (!MusicControl.isMute && GameBean.isSoundOn == 1)
            {
                if (GameObject.Find("Sound Center").GetComponent<SoundCenter>().Skill_use != null)
                    GameObject.Find("SC 9").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Sound Center").GetComponent<SoundCenter>().Skill_use);
            }
            isPlayAnimation = true;
            spine_propEffDestroySameColorBall.gameObject.SetActive(true);
            spine_propEffDestroySameColorBall.AnimationState.SetAnimation(0, "UI_daoju_qusan", false);
            GameBean.playerProp[5]--;
            TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_UseItem_6);
            TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_UseItem456In_Level_N + (GameBean.currentLevelID + 1));
            initSkill();

            GameBean.savePlayerData();
        }
        else
        {
            if (MusicControl.instance)
                MusicControl.instance.playSound(SoundName.ui_click);
            MarketControl.instance.showBuyProp(5);
        }
    }

    /// <summary>
    /// Fires for every completed track entry, so the name check keeps other animations on this
    /// skeleton from applying the effect.
    /// </summary>
    void _TimeBackComplete(TrackEntry trackEntry)
    {
        if (trackEntry.Animation.Name == "UI_daoju_daotui")
        {
            // Resuming before the prop effect runs means the effect starts with line speeds
            // already restored from saveBaseSpeed.
            StartCoroutine(continueBall());
            currentBonuseCenter.prop_moveBack();
            spine_propEffTimeBack.gameObject.SetActive(false);
            // Clearing the flag is the only thing that allows the next prop click.
            isPlayAnimation = false;
        }
    }

    void _BombComplete(TrackEntry trackEntry)
    {
        if (trackEntry.Animation.Name == "UI_daoju_fanwei")
        {
            StartCoroutine(continueBall());
            currentBonuseCenter.prop_bomb();
            spine_propEffBomb.gameObject.SetActive(false);
            isPlayAnimation = false;
        }
    }

    void _DestroySameColorBallComplete(TrackEntry trackEntry)
    {
        if (trackEntry.Animation.Name == "UI_daoju_qusan")
        {
            StartCoroutine(continueBall());
            currentBonuseCenter.prop_destroySameColorBall();
            spine_propEffDestroySameColorBall.gameObject.SetActive(false);
            isPlayAnimation = false;
        }
    }

    /// <summary>
    /// Pause and resume hooks for the buy-prop flow, using the same coroutines as the prop buttons.
    /// </summary>
    public void buyPropPause()
    {
        StartCoroutine(pauseBall());
    }
    public void buyPropContinue()
    {
        StartCoroutine(continueBall());
    }

    //显示胜利界面
    public void showWin()
    {
        if (MusicControl.instance)
            MusicControl.instance.stopMusic();

        // A guide win skips the reward screen: it resets to level index 0 and opens LevelInfor.
        if (GuideManange.isDoGuide)
        {
            GameBean.currentLevelID = 0;
            LoadScene.loadSceneAdd(SceneName.LevelInfor.ToString());
            if (GuideManange.guideIndex == (int)GuideIndex.guide_11)
                GuideManange.nextStep();

            return;
        }

        // Random.Range with int bounds excludes the upper bound, so both indices fall in 0 to 5.
        _getProp1Index = Random.Range(0, 6);
        _getProp2Index = Random.Range(0, 6);
        i_prop1.gameObject.SetActive(false);
        i_prop2.gameObject.SetActive(false);

        // Mode 3 levels always count as three stars.
        if (gameMode == 3) {
            currLevelStar = 3;
        }

        TRPlatform.ShowInterstitial(ADPlatform.PAGE_WIN, false);

        if (!MusicControl.isMute && GameBean.isSoundOn == 1)
        {
            if (GameObject.Find("Sound Center").GetComponent<SoundCenter>().Win != null)
                GameObject.Find("SC 4").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Sound Center").GetComponent<SoundCenter>().Win);
        }
        

        TRPlatform.FirebaseTrackLevelEvent(ADPlatform.FireBase_PassGamelevel_N, (GameBean.currentLevelID + 1) + "");

        b_doubleAds.SetActive(false);

        // The button row is hidden only when both buttons inside it are hidden.
        if (!b_doubleAds.activeSelf && !b_noAds.activeSelf)
        {
            b_doubleAds.transform.parent.gameObject.SetActive(false);
        }

        t_scoresEnd.text = LanguageMananger.getText("key_score") + ":" + t_scores.text;
        // Only on the "m233" channel, the level number and score are sent joined by "|".
        if (TRPlatform.GetChannel().Equals("m233")) {
            TRPlatform.SendGamingInfo(0, (_currentLevelID + 1) + "|" + t_scores.text);
        }

        // Details stay hidden until win_starSound_Complete sees the star intro animation finish.
        view_win_infor.SetActive(false);
        p_win.SetActive(true);
        i_key.SetActive(false);

        TRPlatform.FirebaseResSource(levelData.reward,ADPlatform.FireBase_GetGoldInAllLevel, "LevelWin");
        if (getBuffCoin > 0)
        {
            TRPlatform.FirebaseTrackResEvent(ADPlatform.FireBase_GetGoldInAllLevel, (levelData.reward + getBuffCoin) + "");
            TRPlatform.FirebaseResSource(getBuffCoin, "GetBuffCoin", "BuffCoin");
        }

        // Each star count plays its own intro animation and then queues the matching loop
        // animation.
        if (currLevelStar == 1)
        {
            TRPlatform.FirebaseTrackLevelEvent(ADPlatform.FireBase_GetOnestarlevel_N, (GameBean.currentLevelID + 1) + "");
            spine_win.AnimationState.SetAnimation(0, "UI_shengli_1xingtan", false);
            spine_win.AnimationState.AddAnimation(0, "UI_shengli_1xingxunhuan", true, 0);
        }
        else if (currLevelStar == 2)
        {
            TRPlatform.FirebaseTrackLevelEvent(ADPlatform.FireBase_GetTwostarlevel_N, (GameBean.currentLevelID + 1) + "");
            spine_win.AnimationState.SetAnimation(0, "UI_shengli_2xingtan", false);
            spine_win.AnimationState.AddAnimation(0, "UI_shengli_2xingxunhuan", true, 0);
        }
        else if (currLevelStar == 3)
        {
            TRPlatform.FirebaseTrackLevelEvent(ADPlatform.FireBase_GetThreestarlevel_N, (GameBean.currentLevelID + 1) + "");
            spine_win.AnimationState.SetAnimation(0, "UI_shengli_3xingtan", false);
            spine_win.AnimationState.AddAnimation(0, "UI_shengli_3xingxunhuan", true, 0);
        }

        // currentLevelID now points at the next level, which click_nextLevel relies on. Past the
        // last level the Next button is hidden.
        GameBean.currentLevelID++;
        if (GameBean.currentLevelID >= GameData.instance.levelData.Count)
        {
            b_next.SetActive(false);
        }

        int gold = 0;
        // Gold is paid only when the level had no stars before: 1 star gives 5; 2 stars gives 10
        // with a 70% chance, otherwise 15; 3 stars gives 20 with an 80% chance, otherwise 30. A
        // replay hides the gold row and adds 0.
        if (levelBean.levelStar == 0)
        {
            if (currLevelStar == 1)
            {
                gold = 5;
            }
            else if (currLevelStar == 2)
            {
                gold = Random.Range(0, 100) < 70 ? 10 : 15;
            }
            else if (currLevelStar == 3)
            {
                gold = Random.Range(0, 100) < 80 ? 20 : 30;
            }
            t_goldNum.text = "x" + gold;
        }
        else
        {
            t_goldNum.transform.parent.gameObject.SetActive(false);
        }

        GameBean.addPlayerGolds(gold);

        // A key is granted only the first time the level reaches three stars.
        if (levelBean.levelStar < 3 && currLevelStar == 3)
        {
            //获得钥匙1个
            i_key.SetActive(true);
            GameBean.playerKeyNum++;
            if (!MusicControl.isMute && GameBean.isSoundOn == 1)
            {
                if (GameObject.Find("Sound Center").GetComponent<SoundCenter>().Get_key != null)
                    GameObject.Find("SC 8").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Sound Center").GetComponent<SoundCenter>().Get_key);
            }
        }
        // levelBean keeps the best star count ever reached.
        if (levelBean.levelStar < currLevelStar)
        {
            levelBean.levelStar = currLevelStar;
        }
        // Milestone events fire when getLevelProgrees returns 3, 9 or 41.
        if (GameBean.getLevelProgrees() == 3)
        {
            //level3 通关打点
            TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_Level3_Event, ADPlatform.FireBase_Level3_Event);
            TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_Level3_User, ADPlatform.FireBase_Level3_User);
        }
        else if (GameBean.getLevelProgrees() == 9)
        {
            //level9 通关打点
            TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_Level9_Event, ADPlatform.FireBase_Level9_Event);
            TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_Level9_User, ADPlatform.FireBase_Level9_User);
        }
        else if (GameBean.getLevelProgrees() == 41)
        {
            //level41 通关打点
            TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_Level41_Event, ADPlatform.FireBase_Level41_Event);
            TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_Level41_User, ADPlatform.FireBase_Level41_User);
        }


        // Clearing the pre-game prop choices keeps the next level from charging them again.
        for (int i = 0; i < prop_select.Length; i++)
        {
            prop_select[i] = false;
        }

        GameBean.saveGameData();
        GameBean.saveGameData();
    }


    //显示无尽模式游戏结算界面
    public void showWinEndless() {

        if (MusicControl.instance)
            MusicControl.instance.stopMusic();

        p_winEndless.SetActive(true);
        i_keyEndless.SetActive(false);
        
        int gold = 0;
        // Zero stars uses the "meixing" pair of animations; 1 to 5 stars build the names from
        // currLevelStar, for example "UI_wujin_3xingtan".
        if (currLevelStar == 0)
        {
            spine_winEndless.AnimationState.SetAnimation(0, "UI_wujin_meixingtan", false);
            spine_winEndless.AnimationState.AddAnimation(0, "UI_wujin_meixingxunhuan", true, 0);
        }
        else {
            spine_winEndless.AnimationState.SetAnimation(0, "UI_wujin_" + currLevelStar + "xingtan", false);
            spine_winEndless.AnimationState.AddAnimation(0, "UI_wujin_" + currLevelStar + "xingxunhuan", true, 0);
        }
          
        switch (currLevelStar)
        {
            case 0:
            case 1:
                gold = winEndlessGold_1;
                break;
            case 2:
            case 3:
            case 4:
                gold = winEndlessGold_2;
                break;
            case 5:
                gold = winEndlessGold_3;
                i_keyEndless.SetActive(true);
                GameBean.playerKeyNum++;

                if (!MusicControl.isMute && GameBean.isSoundOn == 1)
                {
                    if (GameObject.Find("Sound Center").GetComponent<SoundCenter>().Get_key != null)
                        GameObject.Find("SC 8").GetComponent<AudioSource>().PlayOneShot(GameObject.Find("Sound Center").GetComponent<SoundCenter>().Get_key);
                }

                // Worked example with the defaults: a score of 13,800 gives less = 1,300 and 1,300
                // / 500 = 2 blocks, so gold = 30 + 20 = 50. The 150 cap is reached at 12 blocks,
                // that is from 18,500 points.
                if (currentBonuseCenter.currentCop.Score >= winEndlessScores_5)
                {
                    int less = currentBonuseCenter.currentCop.Score - winEndlessScores_5;
                    gold += (less / winEndlessGold_more) * winEndlessGold_Add;
                }
                break;
        }

        if (gold > winEndlessGold_AddMax)
        {
            gold = winEndlessGold_AddMax;
        }
        t_goldEndlessNum.text = "x" + gold;
        GameBean.addPlayerGolds(gold);

        TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_PassEndlessLevel_N + (_currentLevelID + 1));
        TRPlatform.FirebaseTrackResEvent(ADPlatform.FireBase_GetGoldInEndless, (gold + getBuffCoin) + "");
        TRPlatform.FirebaseResSource(gold, ADPlatform.FireBase_GetGoldInEndless, "EndLessLevelWin");
        
        if (FrameworkInit.isEndlessChannel)
        {
            TRPlatform.SendGamingInfoWeek(1, t_scores.text);
        }

        // Stores the best star count for this endless difficulty; a lower result leaves it
        // unchanged.
        if (GameBean.endlessStarCollect[_currentLevelID] < currLevelStar)
        {
            GameBean.endlessStarCollect[_currentLevelID] = currLevelStar;
        }
        GameBean.saveEndlessData();


        GameBean.savePlayerData();
    }

    /// <summary>
    /// Plays a sound on the "star1" to "star5" events of either win skeleton; stars 4 and 5 reuse
    /// the third star's sound.
    /// </summary>
    void win_starSound_Event(TrackEntry trackEntry, Spine.Event e)
    {
        if (e.Data.Name == "star1")
        {
            if (MusicControl.instance)
                MusicControl.instance.playSound(SoundName.star_1);
        }
        else if (e.Data.Name == "star2")
        {
            if (MusicControl.instance)
                MusicControl.instance.playSound(SoundName.star_2);
        }
        else if (e.Data.Name == "star3")
        {
            if (MusicControl.instance)
                MusicControl.instance.playSound(SoundName.star_3);
        }
        else if (e.Data.Name == "star4")
        {
            if (MusicControl.instance)
                MusicControl.instance.playSound(SoundName.star_3);
        }
        else if (e.Data.Name == "star5")
        {
            if (MusicControl.instance)
                MusicControl.instance.playSound(SoundName.star_3);
        }
    }

    /// <summary>
    /// Reacts only to the three intro animations, so the looping ones queued after them never
    /// re-trigger the details.
    /// </summary>
    void win_starSound_Complete(TrackEntry trackEntry) {
        if (trackEntry.Animation.Name == "UI_shengli_1xingtan" || trackEntry.Animation.Name == "UI_shengli_2xingtan" || trackEntry.Animation.Name == "UI_shengli_3xingtan")
        {
            view_win_infor.SetActive(true);
        }
    }

    //显示失败界面
    public void showLose()
    {
        if (MusicControl.instance)
            MusicControl.instance.stopMusic();

        TRPlatform.ShowInterstitial(ADPlatform.PAGE_FAIL, false);

        TRPlatform.FirebaseTrackLevelEvent(ADPlatform.FireBase_FailsGamelevel_N, (GameBean.currentLevelID + 1) + "");


        view_lose_infor.SetActive(false);
        p_lose.SetActive(true);

        // The looping animation is queued after the intro; lose_Complete reveals the lose details
        // when the intro ends.
        spine_lose.AnimationState.SetAnimation(0, "UI_shibai_tanchu", false);
        spine_lose.AnimationState.AddAnimation(0, "UI_shibai_xunhuan", true, 0);

        GameBean.savePlayerData();
    }

    void lose_Complete(TrackEntry trackEntry) {
        if (trackEntry.Animation.Name == "UI_shibai_tanchu")
        {
            view_lose_infor.SetActive(true);

        }
    }

    //【游戏结束】下一关
    public void click_nextLevel() {
        if (MusicControl.instance)
            MusicControl.instance.playSound(SoundName.ui_click);

        // currentLevelID was already advanced in showWin. Past the end it is clamped to the last
        // index and the player returns to the Level scene.
        if (GameBean.currentLevelID >= GameData.instance.levelData.Count)
        {
            GameBean.currentLevelID = GameData.instance.levelData.Count - 1;
            click_quit();
        }
        else {
            int tempNextID = GameBean.currentLevelID + 1;
            // If the level now pointed to is mode 3, the Game scene loads directly; otherwise the
            // LevelInfor screen opens first.
            if (GameData.instance.levelData[GameBean.currentLevelID].gameMode == 3)
            {
                if (tempNextID > GameData.instance.levelData.Count)
                {
                    tempNextID = GameData.instance.levelData.Count;
                }
                GameBean.selectGameMode = GameMode.Level;
                LoadScene.loadSceneLoadingHUD(SceneName.Game.ToString());
            }
            else
            {
                LoadScene.loadSceneAdd(SceneName.LevelInfor.ToString());
            }
        }

        
    }
   
    //【游戏结束】重玩
    public void click_replay()
    {

        if (MusicControl.instance)
            MusicControl.instance.playSound(SoundName.ui_click);

        // Mode 3 restarts straight into the Game scene; other modes go back through LevelInfor.
        if (gameMode == 3)
        {
            GameBean.selectGameMode = GameMode.Level;
            LoadScene.loadSceneLoadingHUD(SceneName.Game.ToString());
        }
        else
        {
            LoadScene.loadSceneAdd(SceneName.LevelInfor.ToString());
        }
    }

    //【游戏结束】双倍奖励
    public void click_doubleRewarde()
    {
        if (MusicControl.instance)
            MusicControl.instance.playSound(SoundName.ui_click);

        // With the SDK on, the reward waits for the video callback; old FinishWatchVideo handlers
        // are cleared first so only getDoubleRewarde runs. Without the SDK the reward is granted
        // at once.
        if (FrameworkInit.instance.isUseSdk)
        {
            if (TRPlatform.HasVideo(ADPlatform.PAGE_FREE))
            {
                TRPlatform.cleanFinishWatchVideo();
                TRPlatform.FinishWatchVideo += getDoubleRewarde;
                TRPlatform.ShowVideo(ADPlatform.PAGE_FREE, true);
                TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_ClickDoubleAD);
                TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_TotalRewardAds_Event, ADPlatform.FireBase_TotalRewardAds_Event);
            }
            else
            {
                TipsControl.instance.showNoAdsTips();
            }
        }
        else {
            getDoubleRewarde();
        }
    }
    
    //获得双倍奖励
    void getDoubleRewarde()
    {
        b_doubleAds.SetActive(false);
        // Shows twice the level reward, adds levelData.reward once to the player's gold, and
        // grants one more key only if a key was shown on this win screen.
        t_goldNum.text = "x" + (levelData.reward * 2);
        i_key.transform.GetChild(0).GetComponent<Text>().text = "x2";

        TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_FinishDoubleAD);

        TRPlatform.FirebaseTrackResEvent(ADPlatform.FireBase_GetGoldWindouble, (levelData.reward * 2) + "");

        GameBean.addPlayerGolds(levelData.reward);
        TRPlatform.FirebaseTrackResEvent(ADPlatform.FireBase_GetGoldInAllLevel, levelData.reward + "");
        TRPlatform.FirebaseResSource(levelData.reward, ADPlatform.FireBase_GetGoldWindouble, "GetGoldWindouble");

        if (i_key.activeSelf)
        {
            GameBean.playerKeyNum++;
        }
        GameBean.saveGameData();
    }



    //【暂停】打开暂停界面
    public void showPause()
    {
        // Pause is unavailable during the guide.
        if (GuideManange.isDoGuide) return;

        if (MusicControl.instance)
            MusicControl.instance.playSound(SoundName.ui_click);

        TRPlatform.ShowInterstitial(ADPlatform.PAGE_PAUSE, false);
        TRPlatform.ShowInterstitialVideoAd(ADPlatform.PAGE_IVPAUSE);

        p_pause.SetActive(true);
        StartCoroutine(pauseBall());

        // Pairs the pause panel with click_closePause in FrameworkInit.closeList.
        FrameworkInit.closeList.Add(new CloseFunc(p_pause, click_closePause));
    }

    //【暂停】关闭暂停界面
    public void click_closePause()
    {
        if (MusicControl.instance)
            MusicControl.instance.playSound(SoundName.ui_click);

        // continueBall clears isGamePause, which ends the pauseBall loop started in showPause.
        p_pause.SetActive(false);
        StartCoroutine(continueBall());
    }

    //【暂停】退出到主菜单
    public void click_quit()
    {
        if (MusicControl.instance)
            MusicControl.instance.playSound(SoundName.ui_click);
        LoadScene.loadNewScene(SceneName.Level.ToString());
    }

    //【暂停】背景音乐开关事件
    void showMusicSwitch(bool isOn)
    {
        if (MusicControl.instance)
            MusicControl.instance.playSound(SoundName.ui_click);
        // The on/off state is written to GameBean and saved at once; music resumes or pauses only
        // when a MusicControl exists.
        if (isOn)
        {
            GameBean.isMusicOn = 1;
            if (MusicControl.instance)
                MusicControl.instance.playMusic();
            GameBean.saveSound();
        }
        else {
            GameBean.isMusicOn = 0;
            if (MusicControl.instance)
                MusicControl.instance.pauseMusic();
            GameBean.saveSound();
        }
    }
    
    //【暂停】游戏音效开关事件
    void showSoundSwitch(bool isOn)
    {
        // Turning sound off plays the click before the flag changes, so it is still heard; turning
        // sound on plays no click.
        if (isOn)
        {
            GameBean.isSoundOn = 1;
            GameBean.saveSound();
        }
        else {
            if (MusicControl.instance)
                MusicControl.instance.playSound(SoundName.ui_click);

            GameBean.isSoundOn = 0;
            GameBean.saveSound();
        }
    }





    //【游戏事件】溢出警告
    public void showReborn()
    {
        // Ignored while the revive panel is already up. Endless mode has no revive and ends the
        // run immediately.
        if (p_moveBack.activeSelf) return;
        if (GameBean.selectGameMode == GameMode.Endless)
        {
            click_cancelMoveBack();
            return;
        }

        b_closeRevive.SetActive(false);
        p_moveBack.SetActive(true);

        b_freeRevive.SetActive(false);
        b_goldRevive.SetActive(true);
        // The first offer costs 100; each later offer adds 30% of the last price, truncated: 100,
        // 130, 169, 219.
        curRevivePrice = (endBackNum == 0) ? 100 : (curRevivePrice + (int)(curRevivePrice * 0.3f));
        t_revivePrice.text = curRevivePrice + "";

        // The close button appears 2 seconds after the panel opens.
        Invoke("showReviveCloseButton", 2f);

        StartCoroutine(pauseBall());
    }

    void showReviveCloseButton() {
        b_closeRevive.SetActive(true);
    }

    //【游戏事件】暂停球
    public IEnumerator pauseBall()
    {
        // Setting the flag and then zeroing BaseSpeed on every fixed step keeps the lines frozen,
        // even if something restores speed in between. The loop ends only when isGamePause is
        // cleared or the coroutine is stopped.
        isGamePause = true;
        ControlOfPl currcop = currentBonuseCenter.currentCop;
        if (currcop.boss)
            currcop.boss.pause();
        while (isGamePause)
        {
            for (int i = 0; i < currcop.SetOfLines.Length; i++)
            {
                currcop.SetOfLines[i].BaseSpeed = 0;
            }
            yield return new WaitForFixedUpdate();
        }
    }

    //【游戏事件】继续球
    public IEnumerator continueBall()
    {
        // The body up to the yield runs inside StartCoroutine, so speeds are restored before the
        // caller's next line.
        isGamePause = false;
        ControlOfPl currcop = currentBonuseCenter.currentCop;
        if (currcop.boss)
            currcop.boss.resame();
        for (int i = 0; i < currcop.SetOfLines.Length; i++)
        {
            currcop.SetOfLines[i].BaseSpeed = currcop.SetOfLines[i].saveBaseSpeed;
        }
        yield return new WaitForFixedUpdate();
    }


    //【游戏事件】继续游戏
    public void click_revive(bool isAds = false)
    {
        // Ad revive runs revive from the video callback when a video is available; without the SDK
        // it revives at once.
        if (isAds)
        {
            if (FrameworkInit.instance.isUseSdk)
            {
                if (TRPlatform.HasVideo(ADPlatform.PAGE_FREE))
                {
                    TRPlatform.cleanFinishWatchVideo();
                    TRPlatform.FinishWatchVideo += revive;
                    TRPlatform.ShowVideo(ADPlatform.PAGE_FREE, true);
                    TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_TotalRewardAds_Event, ADPlatform.FireBase_TotalRewardAds_Event);
                }
            }
            else
            {
                revive();
                return;
            }
        }
        else {
            // Gold revive charges curRevivePrice if the player can afford it; otherwise it opens
            // the shop and leaves the panel up.
            if (curRevivePrice <= GameBean.playerGolds)
            {
                GameBean.addPlayerGolds(-curRevivePrice);
                TRPlatform.FirebaseTrackResEvent(ADPlatform.FireBase_CostGoldRevive, curRevivePrice + "");
                TRPlatform.FirebaseTrackResEvent(ADPlatform.FireBase_Revive + curRevivePrice,curRevivePrice+"");
                TRPlatform.FirebaseResSink(curRevivePrice, ADPlatform.FireBase_CostGoldRevive, "Revive");
                revive();
            }
            else
            {
                MarketControl.instance.showShop(true);
            }
        }
    }
    void revive()
    {
        // Stopping all coroutines on this component ends the pauseBall loop that froze the lines,
        // so MoveEndBack can run on each line.
        StopAllCoroutines();
        p_moveBack.SetActive(false);
        endBackNum++;
        ControlOfPl currcop = currentBonuseCenter.currentCop;
        if (currcop.boss)
            currcop.boss.resame();
        for (int i = 0; i < currcop.SetOfLines.Length; i++)
        {
            currcop.SetOfLines[i].MoveEndBack();
        }  
    }
    //【游戏事件】放弃继续游戏
    public void click_cancelMoveBack()
    {
        // Gives up the revive: it stops the pause loop, clears the pause flag, and sets Player_off
        // to 1 and CanThrow.z to 1 on each line's GetOnce.
        StopAllCoroutines();

        isGamePause = false;
        p_moveBack.SetActive(false);
        ControlOfPl currcop = currentBonuseCenter.currentCop;
        for (int i = 0; i < currcop.SetOfLines.Length; i++)
        {
            currcop.SetOfLines[i].GetOnce.Player_off = 1;
            currcop.SetOfLines[i].GetOnce.CanThrow.z = 1;
        }
          
    }







    //测试功能
    void initDebug()
    {
        // The test buttons show only when FrameworkInit exists and its isDebug flag is set; the
        // label shows the 1-based level number.
        b_toWin.SetActive(false);
        b_toNext.SetActive(false);
        t_levelID.text = (GameBean.currentLevelID + 1) + "";
        if (FrameworkInit.instance)
        {
            b_toWin.SetActive(FrameworkInit.instance.isDebug);
            b_toNext.SetActive(FrameworkInit.instance.isDebug);
        }
    }

    public void debug_toWin()
    {
        // Forces the top star count for the current mode, 3 for levels and 5 for endless, and then
        // opens that mode's win screen.
        if (GameBean.selectGameMode == GameMode.Level)
        {
            currLevelStar = 3;
            showWin();
        }
        else if(GameBean.selectGameMode == GameMode.Endless)
        {
            currLevelStar = 5;
            showWinEndless();
        }
    }

    public void debug_nextLevel()
    {
        // Skips ahead by reloading the Game scene with the next level index, with no win
        // processing.
        GameBean.currentLevelID++;
        LoadScene.loadNewScene(SceneName.Game.ToString());
    }



  
}
