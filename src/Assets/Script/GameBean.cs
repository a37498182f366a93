using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using LitJson;

public class GameBean
{
    private static GameBean m_instance;
    public static GameBean instance
    {
        get
        {
            if (m_instance == null)
            {
                return new GameBean();
            }
            return m_instance;
        }
        set { m_instance = value; }
    }

    public GameBean()
    {
        m_instance = this;
        init();
        readGameSave();
    }

    /// <summary>
    /// 是否是vip状态
    /// </summary>
    public static int isVip = 1;
    private static int isFristInGame = 0;
    /// <summary>
    /// 当前使用语言环境
    /// </summary>
    public static Language gameLanguage = Language.chinese;

    /// <summary>
    /// 关卡的编号
    /// </summary>
    public static int currentLevelID;//关卡编号
    /// <summary>
    /// 章节的编号
    /// </summary>
    public static int currentChapterID;//章节编号
    /// <summary>
    /// 当前游戏模式0为普通模式 1为无尽模式
    /// </summary>
    public static int selectGameMode;//0为普通模式 1为无尽模式
    /// <summary>
    /// 是否允许开启音效
    /// </summary>
    public static int isSoundOn = 1;
    /// <summary>
    /// 是否允许开启背景音乐
    /// </summary>
    public static int isMusicOn = 1;
    /// <summary>
    /// 玩家当前的等级
    /// </summary>
    public static int playerLv;//玩家等级
    /// <summary>
    /// 玩家当前的经验
    /// </summary>
    public static int playerExp;//玩家经验
    /// <summary>
    /// 玩家当前拥有的金币
    /// </summary>
    public static int playerGolds;//玩家金币数
    /// <summary>
    /// 玩家当前拥有的钻石
    /// </summary>
    public static int playerGems;//玩家钻石数
    /// <summary>
    /// 玩家购买道具的总价
    /// </summary>
    public static float playerPurchaseTotal;//玩家使用钻石总数
    /// <summary>
    /// 玩家拥有的钥匙数量
    /// </summary>
    public static int playerKeyNum = 0;//玩家的钥匙数
    /// <summary>
    /// 玩家拥有的道具
    /// </summary>
    public static int[] playerProp = new int[6];
    /// <summary>
    /// 无尽模式每天的次数
    /// </summary>
    public static readonly int endlessEnterTicketMax = 5;
    /// <summary>
    /// 无尽模式每天获取的次数
    /// </summary>
    public static readonly int endlessGetEnterTicketMax = 10;
    /// <summary>
    /// 玩家购买金币总价
    /// </summary>
    public static float totalPrice;
    /// <summary>
    /// 技能等级列表
    /// </summary>
    public static int[] skillLv = new int[3] { 0, 0, 0 };
    /// <summary>
    /// 商店每日弹出机率
    /// </summary>
    public static int clickShopTodayCount;
    /// <summary>
    /// 玩家购买衣服的信息列表
    /// </summary>
    public static int[] skin_state_p; //0未购买1已购买2已使用
    public static int[] skin_state_d; //0未购买1已购买2已使用
    /// <summary>
    /// 玩家每个关卡得星星情况
    /// </summary>
    public static LevelBean[] levelBeanList;//玩家关卡记录
    /// <summary>
    /// 玩家无尽模式记录的星星情况
    /// </summary>
    public static int[] endlessStarCollect;
    /// <summary>
    ///  无尽模式剩余的次数
    /// </summary>
    public static int endlessEnterTicket;
    /// <summary>
    /// 无尽模式当前获取的次数
    /// </summary>
    public static int endlessGetEnterTicket;
    /// <summary>
    /// 玩家选择的技能序号
    /// </summary>
    public static int skill_select_index;

    public static int isRateGame;
    /// <summary>
    /// 玩家记录看视频时间
    /// </summary>
    public static DateTime time_ad;
    /// <summary>
    /// 玩家上次获取免费宝箱的时间
    /// </summary>
    public static DateTime dt_FreeBoxCd;
    /// <summary>
    /// 玩家分享状态
    /// </summary>
    public static int isShare { get; set; }
    /// <summary>
    /// 玩家关闭广告得免费时间
    /// </summary>
    public static DateTime adsCdTime { get; set; }
    /// <summary>
    /// 玩家关闭轮盘得广告免费冷却时间
    /// </summary>
    public static DateTime adsAwheelCdTime { get; set; }
    /// <summary>
    /// 玩家第一次签到得时间
    /// </summary>
    public static DateTime signTime;
    /// <summary>
    /// 插屏广告冷却
    /// </summary>
    public static DateTime adsInsterstitialCdTime { get; set; }
    /// <summary>
    /// 已连续通关的关卡数量
    /// </summary>
    /// <returns></returns>
    public static int getLevelProgrees()
    {
        int count = 0;
        for (int i = 0; i < levelBeanList.Length; i++)
        {
            if (levelBeanList[i].levelStar <= 0)
            {
                break;
            }
            count++;
        }
        return count;
    }
    /// <summary>
    /// 允许弹出插屏广告
    /// </summary>
    /// <returns></returns>
    public static bool getInsterstitialCdReady()
    {
        if (getLevelProgrees() < 4) return false;
        bool isReady = (adsInsterstitialCdTime - DateTime.Now).TotalSeconds < 0;
        if (isReady)
        {
            setInsterstitialCdTime();

        }
        return isReady;
    }
    /// <summary>
    /// 设置插屏广告播放冷却
    /// </summary>
    static void setInsterstitialCdTime()
    {
        adsInsterstitialCdTime = DateTime.Now.AddMinutes(adsInsterstitialCd);
    }
    /// <summary>
    /// 玩家退出游戏的时间
    /// </summary>
    public static DateTime loginGameTime { get; set; }
    /// <summary>
    /// 当天免费宝箱是否刷新
    /// </summary>
    /// <returns></returns>
    public static bool getIsFreeBoxCdDone()
    {
        return (dt_FreeBoxCd - DateTime.Now).TotalSeconds < 0;

    }
    private static int login3DayCount;
    private static DateTime login3Day;
    /// <summary>
    /// 商店弹出机率可能性系数
    /// </summary>
    public static readonly int rate_playerLevelMin = 5;
    public static readonly int rate_playerLevelMax = 15;
    public static readonly int cdTime = 5;
    public static readonly int cdTime2 = 10;
    public static int rate_playLevelCount = -1;

    public static int adsWatchValues = 0;
    public static int isAdState = 0;
    /// <summary>
    /// 插屏广告冷却时间 N 分钟
    /// </summary>
    static readonly int adsInsterstitialCd = 3;
    /// <summary>
    /// 每天免费宝箱刷新的时刻 N点
    /// </summary>
    public static int time_freeBoxCd = 6;
    public static int signDay = 0;
    public static int isSignToDay = 0;

    public static int showXinshouLibaoState = -1;
    public static DateTime xinshouLibaoTime;
    public delegate void _FuncWithNoArgs();
    public static event _FuncWithNoArgs updateHUD;
    public static event _FuncWithNoArgs updateText;
    public void init()
    {
        levelBeanList = new LevelBean[GameData.instance.levelData.Count];

        for (int i = 0; i < levelBeanList.Length; i++)
        {
            levelBeanList[i] = new LevelBean();
            levelBeanList[i].levelId = GameData.instance.levelData[i].levelId;
        }
    }
    /// <summary>
    /// 读取衣服购买状态
    /// </summary>
    public static void loadSkinState()
    {
        skin_state_p = new int[3];
        skin_state_d = new int[3];
        for (int i = 0; i < skin_state_p.Length; i++)
        {
            skin_state_p[i] = PlayerPrefs.GetInt("skin_state_p" + i, 0);
        }
        for (int i = 0; i < skin_state_d.Length; i++)
        {
            skin_state_d[i] = PlayerPrefs.GetInt("skin_state_d" + i, 0);
        }
        if (skin_state_p[0] == (int)SkinState.notPurchased)
        {
            skin_state_p[0] = (int)SkinState.selected;
        }
        if (skin_state_d[0] == (int)SkinState.notPurchased)
        {
            skin_state_d[0] = (int)SkinState.selected;
        }
    }
    /// <summary>
    /// 保存衣服购买状态
    /// </summary>
    public static void saveSkinState()
    {
        for (int i = 0; i < skin_state_p.Length; i++)
        {
            PlayerPrefs.SetInt("skin_state_p" + i, skin_state_p[i]);
        }
        for (int i = 0; i < skin_state_d.Length; i++)
        {
            PlayerPrefs.SetInt("skin_state_d" + i, skin_state_d[i]);
        }
    }
    /// <summary>
    /// 读取无尽模式数据
    /// </summary>
    public static void loadEndlessData()
    {
        endlessStarCollect = new int[GameData.instance.levelEndlessData.Count];
        for (int i = 0; i < GameData.instance.levelEndlessData.Count; i++)
        {
            endlessStarCollect[i] = PlayerPrefs.GetInt("endlessStarCollect" + i, 0);
        }
        endlessEnterTicket = PlayerPrefs.GetInt("endlessEnterTicket", endlessEnterTicketMax);
        endlessGetEnterTicket = PlayerPrefs.GetInt("endlessGetEnterTicket", endlessGetEnterTicketMax);
    }
    /// <summary>
    /// 保存无尽模式数据
    /// </summary>
    public static void saveEndlessData()
    {
        for (int i = 0; i < GameData.instance.levelEndlessData.Count; i++)
        {
            PlayerPrefs.SetInt("endlessStarCollect" + i, endlessStarCollect[i]);
        }
        PlayerPrefs.SetInt("endlessEnterTicket", endlessEnterTicket);
        PlayerPrefs.SetInt("endlessGetEnterTicket", endlessGetEnterTicket);
    }
    /// <summary>
    /// 无尽模式已获得的星星总数
    /// </summary>
    /// <returns></returns>
    public static int getEndlessStar()
    {
        int total = 0;
        for (int i = 0; i < endlessStarCollect.Length; i++)
        {
            total += endlessStarCollect[i];
        }
        return total;
    }
    /// <summary>
    /// 无尽模式星星上限
    /// </summary>
    /// <returns></returns>
    public static int getEndlessStarMax()
    {
        return endlessStarCollect.Length * 5;
    }
    /// <summary>
    /// 读取技能数据
    /// </summary>
    public static void loadSkillData()
    {
        skill_select_index = PlayerPrefs.GetInt("skill_select_index", 0);
        for (int i = 0; i < skillLv.Length; i++)
        {
            skillLv[i] = PlayerPrefs.GetInt("skillLv" + i, 0);
        }
    }
    /// <summary>
    /// 保存技能数据
    /// </summary>
    public static void saveSkillData()
    {
        PlayerPrefs.SetInt("skill_select_index", skill_select_index);
        for (int i = 0; i < skillLv.Length; i++)
        {
            PlayerPrefs.SetInt("skillLv" + i, skillLv[i]);
        }
    }
    /// <summary>
    /// 计算当前技能加成后的数值
    /// </summary>
    /// <param name="value"></param>
    /// <param name="isAdd"></param>
    /// <returns></returns>
    public static float getSkillValue(float value, bool isAdd = true)
    {
        if (isAdd)
        {
            return value + value * GameData.instance.yangchengData[skill_select_index].additionPer[skillLv[skill_select_index]] / 100f;
        }
        return value * (100f - GameData.instance.yangchengData[skill_select_index].additionPer[skillLv[skill_select_index]]) / 100f;
    }
    public static void FuncUpdateHUD()
    {
        if (updateHUD != null)
        {
            updateHUD();
        }
    }
    public static void FuncUpdateTEXT()
    {
        if (updateText != null)
        {
            updateText();
        }
    }
    public static void addPlayerGolds(int value, bool isUpdate = true)
    {
        GameBean.playerGolds += value;
        if (isUpdate)
        {
            FuncUpdateHUD();
        }
        GameBean.savePlayerData();
    }
    public static void addPlayerGems(int value, bool isUpdate = true)
    {
        GameBean.playerGems += value;
        if (isUpdate)
        {
            FuncUpdateHUD();
        }
        GameBean.savePlayerData();
    }
    public static void saveLoginGameTime()
    {
        PlayerPrefs.SetString("loginGameTime", loginGameTime.Ticks.ToString());
    }

    /// <summary>
    /// 保存玩家游戏数据 
    /// </summary>
    public static void saveGameData()
    {
        PlayerPrefs.SetInt("rate_playLevelCount", rate_playLevelCount);
        PlayerPrefs.SetInt("currentLevelID", currentLevelID);
        PlayerPrefs.SetInt("gameLanguage", (int)gameLanguage);
        GameBean.savePlayerData();
        GameBean.saveLevelData();
    }

    public static void saveSound()
    {
        PlayerPrefs.SetInt("isSoundOn", isSoundOn);
        PlayerPrefs.SetInt("isMusicOn", isMusicOn);
    }
    /// <summary>
    /// 保存玩家资产数据
    /// </summary>
    public static void savePlayerData()
    {
        PlayerPrefs.SetInt("playerLv", GameBean.playerLv);
        PlayerPrefs.SetInt("playerExp", playerExp);
        PlayerPrefs.SetInt("playerGolds", playerGolds);
        PlayerPrefs.SetInt("playerGems", playerGems);
        PlayerPrefs.SetInt("playerKeyNum", playerKeyNum);
        PlayerPrefs.SetFloat("useGems", totalPrice);
        PlayerPrefs.SetInt("isVip", isVip);
        for (int i = 0; i < GameBean.playerProp.Length; i++)
        {
            PlayerPrefs.SetInt("playerProp" + i, GameBean.playerProp[i]);
        }
        playerGolds = PlayerPrefs.GetInt("playerGolds", 800);
        playerGems = PlayerPrefs.GetInt("playerGems", 0);
    }
    /// <summary>
    /// 保存每关的数据
    /// </summary>
    public static void saveLevelData()
    {
        PlayerPrefs.SetString("levelBean", JsonMapper.ToJson(levelBeanList));
    }

    /// <summary>
    /// 保存新手礼包弹出状态
    /// </summary>
    public static void saveXinshouLibao()
    {
        PlayerPrefs.SetInt("showXinshouLibaoState", showXinshouLibaoState);
        PlayerPrefs.SetString("xinshouLibaoTime", xinshouLibaoTime.Ticks.ToString());
    }
    /// <summary>
    /// 保存广告相关数据
    /// </summary>
    public static void saveAdValuesData()
    {
        PlayerPrefs.SetInt("adsWatchValues", adsWatchValues);
        PlayerPrefs.SetString("time_ad", DateTime.Now.Ticks + "");
        PlayerPrefs.SetString("adsCdTime", adsCdTime.Ticks + "");
        PlayerPrefs.SetString("adsAwheelCdTime", adsAwheelCdTime.Ticks + "");
    }
    /// <summary>
    /// 保存五星好评相关数据
    /// </summary>
    public static void saveRateData()
    {
        PlayerPrefs.SetInt("rate_playLevelCount", rate_playLevelCount);
        PlayerPrefs.SetInt("isRateGame", isRateGame);

    }

    public static void saveShareStateData()
    {
        PlayerPrefs.SetInt("isShare", isShare);
    }
    /// <summary>
    /// 保存广告数据
    /// </summary>
    public static void saveAdsState()
    {
        PlayerPrefs.SetInt("isAdState", 1);
    }
    /// <summary>
    /// 保存签到相关数据
    /// </summary>
    public static void saveSignData()
    {
        PlayerPrefs.SetInt("signDay", signDay);
        PlayerPrefs.SetInt("isSignToDay", isSignToDay);
        PlayerPrefs.SetString("signTime", signTime.Ticks + "");
    }
    static void save3Day()
    {
        PlayerPrefs.SetString("login3Day", login3Day.Ticks + "");
        PlayerPrefs.SetInt("login3DayCount", login3DayCount);
    }
    /// <summary>
    /// 保存免费宝箱相关数据
    /// </summary>
    public static void saveFreeBoxData()
    {
        PlayerPrefs.SetString("dt_FreeBoxCd", dt_FreeBoxCd.Ticks + "");
    }

    public static bool getIsFristInGame()
    {
        return isFristInGame == 0;
    }

    public static int awheelGetAwradsCount;
    public static DateTime awheelTime { get; set; }
    /// <summary>
    /// 免费开启轮盘状态
    /// </summary>
    public static int adsAwheelFreeState { get; set; }
    /// <summary>
    /// 剩余免费次数
    /// </summary>
    public static int adsAwheelCount { get; set; }
    /// <summary>
    /// 读取轮盘数据
    /// </summary>
    public static void loadAwheelData()
    {
        awheelGetAwradsCount = PlayerPrefs.GetInt("awheelGetAwradsCount", 0);
        adsAwheelFreeState = PlayerPrefs.GetInt("adsAwheelFreeState", 0);
        adsAwheelCount = PlayerPrefs.GetInt("adsAwheelCount", 0);
        awheelTime = new DateTime(long.Parse(PlayerPrefs.GetString("awheelTime", "0")));
    }
    /// <summary>
    /// 保存轮盘的数据
    /// </summary>
    public static void saveAwheelData()
    {
        PlayerPrefs.SetInt("awheelGetAwradsCount", awheelGetAwradsCount);
        PlayerPrefs.SetInt("adsAwheelFreeState", adsAwheelFreeState);
        PlayerPrefs.SetInt("adsAwheelCount", adsAwheelCount);
        PlayerPrefs.SetString("awheelTime", awheelTime.Ticks + "");
    }

    public static void readGameSave()
    {
        isSoundOn = PlayerPrefs.GetInt("isSoundOn", 1);
        isMusicOn = PlayerPrefs.GetInt("isMusicOn", 1);
        isFristInGame = PlayerPrefs.GetInt("isFristInGame", 0);

        gameLanguage = (Language)PlayerPrefs.GetInt("gameLanguage", 0);
        currentLevelID = PlayerPrefs.GetInt("currentLevelID", 0);
        GameBean.playerLv = PlayerPrefs.GetInt("playerLv", 0);
        playerExp = PlayerPrefs.GetInt("playerExp", 0);
        playerGolds = PlayerPrefs.GetInt("playerGolds", 800);
        playerGems = PlayerPrefs.GetInt("playerGems", 0);

        playerKeyNum = PlayerPrefs.GetInt("playerKeyNum", 0);
        totalPrice = PlayerPrefs.GetFloat("useGems", 0);//玩家购买金币总价
        isVip = PlayerPrefs.GetInt("isVip", 0);
        clickShopTodayCount = PlayerPrefs.GetInt("clickShopTodayCount", 0);//每日弹出次数
        adsWatchValues = PlayerPrefs.GetInt("adsWatchValues", 0);//剩余观看次数
        time_ad = new DateTime(long.Parse(PlayerPrefs.GetString("time_ad", "0")));//玩家记录时间
        adsCdTime = new DateTime(long.Parse(PlayerPrefs.GetString("adsCdTime", "0")));
        adsAwheelCdTime = new DateTime(long.Parse(PlayerPrefs.GetString("adsAwheelCdTime", "0")));

        rate_playLevelCount = PlayerPrefs.GetInt("rate_playLevelCount", -1);
        isRateGame = PlayerPrefs.GetInt("isRateGame", 0);//玩家是否评价过游戏
        isShare = PlayerPrefs.GetInt("isShare", 0);//玩家是否重玩过
        isAdState = PlayerPrefs.GetInt("isAdState");
        signDay = PlayerPrefs.GetInt("signDay");
        isSignToDay = PlayerPrefs.GetInt("isSignToDay");
        signTime = new DateTime(long.Parse(PlayerPrefs.GetString("signTime", "0")));//玩家记录时间

        login3DayCount = PlayerPrefs.GetInt("login3DayCount", 0);
        login3Day = new DateTime(long.Parse(PlayerPrefs.GetString("login3Day", "0")));//玩家记录时间
        loadSkinState();
        loadLevel();
        loadEndlessData();
        loadSkillData();
        loadAwheelData();

        //解锁调试
        openAllLevel();

        loginGameTime = new DateTime(long.Parse(PlayerPrefs.GetString("loginGameTime", "0")));
        dt_FreeBoxCd = new DateTime(long.Parse(PlayerPrefs.GetString("dt_FreeBoxCd", "0")));//玩家上次领取免费宝箱的时间

        DateTime dt_1 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
        DateTime dt_2 = new DateTime(time_ad.Year, time_ad.Month, time_ad.Day, 0, 0, 0);
        // 计算两个日期的天数之差
        int days = dt_1.Subtract(dt_2).Days;
        if (days > 0)
        {
            adsWatchValues = 0;
            adsCdTime = DateTime.Now;
            adsAwheelCdTime = DateTime.Now;
            clickShopTodayCount = 0;
            adsAwheelFreeState = 0;
            adsAwheelCount = 0;
            endlessEnterTicket = endlessEnterTicketMax;
            endlessGetEnterTicket = endlessGetEnterTicketMax;
            saveEndlessData();
        }
        dt_2 = new DateTime(signTime.Year, signTime.Month, signTime.Day, 0, 0, 0);
        if (dt_1.Subtract(dt_2).Days >= 1)
        {
            if (signDay >= 15)
            {
                signDay = 0;
            }
            isSignToDay = 0;
        }
        dt_2 = new DateTime(login3Day.Year, login3Day.Month, login3Day.Day, 0, 0, 0);
        if (dt_1.Subtract(dt_2).Days == 1)
        {
            login3DayCount++;
        }
        else if (dt_1.Subtract(dt_2).Days > 1)
        {
            login3DayCount = 0;
        }
        login3Day = System.DateTime.Now;
        if (login3DayCount == 2 && dt_1.Subtract(dt_2).Days == 1)
        {
            TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_Login3days_Event, ADPlatform.FireBase_Login3days_Event);
            TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_Login3days_User, ADPlatform.FireBase_Login3days_User);
        }

        save3Day();

        dt_2 = new DateTime(awheelTime.Year, awheelTime.Month, awheelTime.Day, 0, 0, 0);
        if (dt_1.Subtract(dt_2).Days >= 1)
        {
            awheelGetAwradsCount = 0;
        }
        awheelTime = DateTime.Now;

        saveAwheelData();

        saveAdValuesData();

        for (int i = 0; i < playerProp.Length; i++)
        {
            playerProp[i] = PlayerPrefs.GetInt("playerProp" + i, 0);
        }
        showXinshouLibaoState = PlayerPrefs.GetInt("showXinshouLibaoState", -1);
        xinshouLibaoTime = new DateTime(long.Parse(PlayerPrefs.GetString("xinshouLibaoTime", "0")));


        if (isFristInGame == 0)
        {
            logOutTime = DateTime.Now;
            PlayerPrefs.SetString("logOutTime", logOutTime.Ticks + "");
            isFristInGame = 1;

#if UNITY_ANDROID && !UNITY_EDITOR
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                    gameLanguage = Language.chinese;
                    break;
                case SystemLanguage.English:
                    gameLanguage = Language.english;

                    break;
                case SystemLanguage.ChineseTraditional:
                    gameLanguage = Language.zhtw;

                    break;
                case SystemLanguage.French:
                    gameLanguage = Language.french;

                    break;
                case SystemLanguage.German:
                    gameLanguage = Language.german;

                    break;
                case SystemLanguage.Portuguese:
                    gameLanguage = Language.portuguese;

                    break;
                case SystemLanguage.Spanish:
                    gameLanguage = Language.spanish;

                    break;
                case SystemLanguage.Turkish:
                    gameLanguage = Language.turkish;
                    break;
                default:
                    gameLanguage = Language.english;
                    break;
            }
#endif
            gameLanguage = Language.chinese;

            PlayerPrefs.SetInt("gameLanguage", (int)gameLanguage);
            PlayerPrefs.SetInt("isFristInGame", isFristInGame);
        }


        saveLevelData();
    }
    public static void showOffLine()
    {
        if (isFristInGame == 0) return;
        logOutTime = new DateTime(long.Parse(PlayerPrefs.GetString("logOutTime", "0")));
        double totalMinutes = DateTime.Now.Subtract(logOutTime).TotalMinutes;
        double totalHour = DateTime.Now.Subtract(logOutTime).TotalHours;
        if (totalHour > 20)
        {
            totalHour = 20;
        }
        if (totalHour >= 1) totalHour -= 1;

        if (totalMinutes > 30)
        {
            TipsControl.instance.showOffline((int)totalHour, (DateTime.Now - logOutTime));
        }
    }
    /// <summary>
    /// 读取关卡数据
    /// </summary>
    static void loadLevel()
    {
        string json = PlayerPrefs.GetString("levelBean", "");
        if (!string.IsNullOrEmpty(json))
        {
            JsonData jsData = JsonMapper.ToObject(json);
            for (int i = 0; i < GameData.instance.levelData.Count; i++)
            {
                if (jsData.Count < i + 1)
                {
                    LevelBean newLevelBean = new LevelBean();
                    newLevelBean.levelId = GameData.instance.levelData[i].levelId;
                    jsData.Add(JsonMapper.ToObject(JsonMapper.ToJson(newLevelBean)));
                }
            }
            for (int i = 0; i < jsData.Count; i++)
            {
                if (((IDictionary)jsData[i]).Contains("scores"))
                {
                    ((IDictionary)jsData[i]).Remove("scores");
                }
            }
            levelBeanList = JsonMapper.ToObject<LevelBean[]>(JsonMapper.ToJson(jsData));
        }
    }
    public static void openAllLevel()
    {
        if (FrameworkInit.instance.isOpenAllLevel)
        {
            for (int i = 0; i < levelBeanList.Length; i++)
            {
                levelBeanList[i].levelStar = 1;
            }
            for (int i = 0; i < endlessStarCollect.Length; i++)
            {
                endlessStarCollect[i] = 5;
            }
        }
    }

    public static string getLocalSaveValue()
    {
        JsonData jsData = new JsonData();
        jsData["playerGolds"] = playerGolds;
        jsData["playerGems"] = playerGems;
        jsData["playerPurchaseTotal"] = playerPurchaseTotal;
        jsData["playerKeyNum"] = playerKeyNum;
        jsData["isVip"] = isVip;
        jsData["currentLevelID"] = currentLevelID;
        jsData["prop_0"] = GameBean.playerProp[0];
        jsData["prop_1"] = GameBean.playerProp[1];
        jsData["prop_2"] = GameBean.playerProp[2];
        jsData["prop_3"] = GameBean.playerProp[3];
        jsData["prop_4"] = GameBean.playerProp[4];
        jsData["prop_5"] = GameBean.playerProp[5];
        for (int i = 0; i < skin_state_p.Length; i++)
        {
            jsData["skin_state_p" + i] = skin_state_p[i];
        }
        for (int i = 0; i < skin_state_d.Length; i++)
        {
            jsData["skin_state_d" + i] = skin_state_d[i];
        }
        for (int i = 0; i < endlessStarCollect.Length; i++)
        {
            jsData["endlessStarCollect" + i] = endlessStarCollect[i];
        }
        for (int i = 0; i < skillLv.Length; i++)
        {
            jsData["skillLv" + i] = skillLv[i];
        }
        jsData["skill_select_index"] = skill_select_index;
        jsData["isAdState"] = isAdState;
        jsData["signDay"] = signDay;
        jsData["isSignToDay"] = isSignToDay;
        jsData["signTime"] = signTime.Ticks+"";
        jsData["dt_FreeBoxCd"] = dt_FreeBoxCd.Ticks+"";
        jsData["guideIndex"] = GuideManange.guideIndex;
        jsData["lb"] = new JsonData();
        for (int i = 0; i < levelBeanList.Length; i++)
        {
            jsData["lb"][i + ""] = new JsonData();
            jsData["lb"][i + ""]["id"] = levelBeanList[i].levelId;
            jsData["lb"][i + ""]["s"] = levelBeanList[i].levelStar;
            jsData["lb"][i + ""]["k"] = levelBeanList[i].isGetKey;
        }
        return jsData.ToJson();
    }
    public static void setCloudData(string data)
    {
        if (string.IsNullOrEmpty(data))
        {
            return;
        }
        else
        {
            JsonData json = JsonMapper.ToObject(data);
            playerGolds = int.Parse(json["playerGolds"].ToString());
            playerGems = int.Parse(json["playerGems"].ToString());
            playerPurchaseTotal = float.Parse(json["playerPurchaseTotal"].ToString());
            playerKeyNum = int.Parse(json["playerKeyNum"].ToString());
            isVip = int.Parse(json["isVip"].ToString());
            currentLevelID = int.Parse(json["currentLevelID"].ToString());
            GameBean.playerProp[0] = int.Parse(json["prop_0"].ToString());
            GameBean.playerProp[1] = int.Parse(json["prop_1"].ToString());
            GameBean.playerProp[2] = int.Parse(json["prop_2"].ToString());
            GameBean.playerProp[3] = int.Parse(json["prop_3"].ToString());
            GameBean.playerProp[4] = int.Parse(json["prop_4"].ToString());
            GameBean.playerProp[5] = int.Parse(json["prop_5"].ToString());
            for (int i = 0; i < skin_state_p.Length; i++)
            {
                skin_state_p[i] = int.Parse(json["skin_state_p" + i].ToString());
            }
            for (int i = 0; i < skin_state_d.Length; i++)
            {
                skin_state_d[i] = int.Parse(json["skin_state_d" + i].ToString());
            }
            for (int i = 0; i < endlessStarCollect.Length; i++)
            {
                endlessStarCollect[i] = int.Parse(json["endlessStarCollect" + i].ToString());
            }
            for (int i = 0; i < skillLv.Length; i++)
            {
                skillLv[i] = int.Parse(json["skillLv" + i].ToString());
            }
            skill_select_index = int.Parse(json["skill_select_index"].ToString());
            
            isAdState = int.Parse(json["isAdState"].ToString());
            signDay = int.Parse(json["signDay"].ToString());
            isSignToDay = int.Parse(json["isSignToDay"].ToString());
            signTime = new DateTime(long.Parse(json["signTime"].ToString()));
            dt_FreeBoxCd = new DateTime(long.Parse(json["dt_FreeBoxCd"].ToString()));

            DateTime dt_1 = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
            DateTime dt_2 = new DateTime(time_ad.Year, time_ad.Month, time_ad.Day, 0, 0, 0);
            dt_2 = new DateTime(signTime.Year, signTime.Month, signTime.Day, 0, 0, 0);
            if (dt_1.Subtract(dt_2).Days >= 1)
            {
                if (signDay >= 15)
                {
                    signDay = 0;
                }
                isSignToDay = 0;
            }

           
            GuideManange.guideIndex = int.Parse(json["guideIndex"].ToString());
            for (int i = 0; i < GameData.instance.levelData.Count; i++)
            {
                if (json["lb"].Count < i + 1)
                {
                    json["lb"][i + ""] = new JsonData();
                    json["lb"][i + ""]["id"] = GameData.instance.levelData[i].levelId;
                    json["lb"][i + ""]["s"] = 0;
                    json["lb"][i + ""]["k"] = false;
                }
            }
            for (int i = 0; i < levelBeanList.Length; i++)
            {
                levelBeanList[i].levelId = int.Parse(json["lb"][i + ""]["id"].ToString());
                levelBeanList[i].levelStar = int.Parse(json["lb"][i + ""]["s"].ToString());
                levelBeanList[i].isGetKey = bool.Parse(json["lb"][i + ""]["k"].ToString());
            }

            FuncUpdateHUD();
            FuncUpdateTEXT();
            saveGameData();
            // 云存档恢复的皮肤、无尽星星、技能、签到、免费宝箱、引导、去广告也要存盘
            saveSkinState();
            saveEndlessData();
            saveSkillData();
            saveSignData();
            saveFreeBoxData();
            GuideManange.saveGuideData();
            if (isAdState == 1)
                saveAdsState();
        }


    }


    public static DateTime logOutTime;
}
