/*
 * Bootstraps the game from one object that is kept across scene loads. Awake publishes the static
 * instance, calls into the Android classes for debug and ad state, creates GameData and GameBean,
 * and Start then sets the frame rate and runs init, which picks the first scene from the channel
 * and guide progress. Public string handlers parse replies and overwrite flags such as isDebug,
 * isAdMode and isOpenAllLevel. Update turns Escape or Backspace into closing the newest
 * still-active window in the shared closeList. Log-out time is saved to PlayerPrefs when focus is
 * lost and on destroy.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using TileTool;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using static CloseFunc;
public class FrameworkInit : MonoBehaviour
{
    public static FrameworkInit instance;
    public Material mat_grey;
    public static string JAVA_CLASS = "tr.common.TRPlatform";
    public static string JAVA_CLASS_Activity = "tr.common.TRActivity";
    [Header("是否为Google版本")]
    public bool isGoogleVersion = false;
    /// <summary>
    /// Forced true in the Windows editor before GetAdState runs; on phones onAdMod can overwrite it
    /// afterwards.
    /// </summary>
    public static bool isAdMode = false;
    public bool isPaySuccess;
    [Header("是否显示引导:")]
    public bool isShowGuide = false;
    [Header("是否开启所有关卡:")]
    public bool isOpenAllLevel = false;
    [Header("是否开启评价界面:")]
    public bool isShowRate = false;
    [Header("是否开启录屏模式:")]
    public bool isVideoShowMode = false;
    public static string gameVersion = "1.1.168";
    public const int targetFrameRate = 60;
    /// <summary>
    /// Used as a stack: Update only closes from the end, so the window registered last closes
    /// first, and entries whose object is destroyed or inactive are dropped when a back key is
    /// pressed.
    /// </summary>
    public static List<CloseFunc> closeList = new List<CloseFunc>();
    public static bool isEndlessChannel = false;
    /// <summary>
    /// Filled by GetStandardTime and moved forward one second per loop of logicNoTouch.
    /// </summary>
    public static DateTime nowTime = new DateTime();
    void Awake()
    {
        instance = this;
        getGameDebugMode();
        if (isDebug)
        {
            // Logging is only switched on here, never off, so a false isDebug leaves the logger as
            // it was.
            Debug.unityLogger.logEnabled = true;
        }
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            isAdMode = true;
        }
        GetAdState();
        new GameData();
        new GameBean();
        DontDestroyOnLoad(gameObject);
    }
    void Start()
    {
        Application.targetFrameRate = targetFrameRate;
        // Clears the colour buffer to black but leaves depth untouched.
        GL.Clear(false, true, Color.black);
        init();
    }
    /// <summary>
    /// 游戏被销毁
    /// </summary>
    private void OnDestroy()
    {
        PlayerPrefs.SetString("logOutTime", (System.DateTime.Now.Ticks) + "");
        TRPlatform.FirebaseTrackResEvent(ADPlatform.FireBase_GetGoldALL, "" + GameBean.playerGolds);
    }
    private void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            PlayerPrefs.SetString("logOutTime", (System.DateTime.Now.Ticks) + "");
        }
    }
    //初始化
    void init()
    {

        Input.multiTouchEnabled = false;
        // These two channels skip the guide and the lobby and go straight into Endless mode at
        // level 0.
        if (TRPlatform.GetChannel().Equals("233xyx") || TRPlatform.GetChannel().Equals("m233"))
        {
            isEndlessChannel = true;
        }
        if (isEndlessChannel)
        {
            GameBean.selectGameMode = GameMode.Endless;
            GameBean.currentLevelID = 0;
            GuideManange.guideIndex = 100;
            GuideManange.saveGuideData();
            LoadScene.loadSceneLoadingHUD(SceneName.Game.ToString());
        }
        else
        {
            // Players still on the first guide step start in "Level 0" with level ID -1; everyone
            // else loads startScene by its enum name.
            if (GuideManange.guideIndex == (int)GuideIndex.guide_1)
            {
                GameBean.currentLevelID = -1;
                LoadScene.loadSceneLoadingHUD("Level 0");
            }
            else
            {
                LoadScene.loadNewScene(startScene.ToString());
            }
        }
        if (isDebug)
        {
            Time.timeScale = timeScale;
        }
        // -1 is Unity's value for never letting the screen sleep.
        Screen.sleepTimeout = -1;
        TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_Launch_Event, ADPlatform.FireBase_Launch_Event);
        TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_Launch_User, ADPlatform.FireBase_Launch_User);
    }
    public static void cleanChilds(ref Transform parent)
    {
        // Counts down from the last child so indices stay valid while DestroyImmediate removes
        // each one; with 3 children it destroys indices 2, 1, then 0.
        for (int i = parent.childCount; i > 0; i--)
        {
            DestroyImmediate(parent.GetChild(i - 1).gameObject);
        }
    }
    void getGameDebugMode()
    {
        if (TRPlatform.isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS_Activity);
            jc.CallStatic("sendUnityMessage");
        }
    }
    public void OnDebug(string _debug)
    {
        // bool.Parse accepts only "true" or "false" in any case and throws on other text.
        isDebug = bool.Parse(_debug);
    }
    public void OnOpenLevel(string _isOpen)
    {
        isOpenAllLevel = bool.Parse(_isOpen);
        GameBean.openAllLevel();
    }
    public void OnGetVersion(string version)
    {
        gameVersion = version;
    }

    [Range(0, 10)]
    [Header("测试用游戏速度")]
    public int timeScale = 1;
    public static void GetAdState()
    {
        if (TRPlatform.isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            jc.CallStatic("GetAdState");
        }
    }
    public void onAdMod(string state)
    {
        // Only "1" enables ad mode; any other integer disables it and non-numeric text throws.
        if (int.Parse(state) == 1)
        {
            isAdMode = true;
        }
        else
        {
            isAdMode = false;
        }
    }

    /// <summary>
    /// Java returns milliseconds since the Unix epoch; 0 means no server time, so the device clock
    /// is used. Otherwise the epoch is converted to local time and the milliseconds added, so
    /// 86400000 gives one day after the local epoch.
    /// </summary>
    public static void GetStandardTime()
    {
        nowTime = new DateTime();
        if (TRPlatform.isPhonePlatform())
        {
            AndroidJavaClass jc = new AndroidJavaClass(JAVA_CLASS);
            long time = jc.CallStatic<long>("GetStandardTime");
            if (time == 0)
            {
                nowTime = DateTime.Now;
            }
            else
            {
                nowTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddMilliseconds(time);
            }
        }
        else
        {
            nowTime = DateTime.Now;
        }
    }

    /// <summary>
    /// Compares the current EventSystem's string form before and after each one-second wait; a
    /// change resets the count, and after 30 unchanged seconds an interstitial is shown and
    /// counting restarts.
    /// </summary>
    IEnumerator logicNoTouch()
    {
        int countTime = 0;
        string tempS = "";
        while (true)
        {
            tempS = EventSystem.current + "";
            yield return new WaitForSeconds(1);
            countTime++;
            if (!tempS.Equals(EventSystem.current + ""))
            {
                countTime = 0;
            }
            if (countTime >= 30)
            {
                ADPlatform.AutoShowInterstitial(ADPlatform.PAGE_NOACTION);
                countTime = 0;
            }
            nowTime = nowTime.AddSeconds(1);
        }
    }
    void Update()
    {
        // Back keys are ignored during the guide, while a loading HUD exists, or while the
        // resource popup is shown.
        if (GuideManange.isDoGuide || LoadingHUDControl.instance || TipsControl.instance.p_getRes.activeSelf)
            return;
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Backspace))
        {
            // First pass prunes stale entries from the end and stops early once the list is empty.
            for (int i = closeList.Count - 1; i >= 0; i--)
            {
                if (closeList[i].obj == null || !closeList[i].obj.activeInHierarchy)
                {
                    closeList.RemoveAt(i);
                }
                if (closeList.Count == 0)
                {
                    break;
                }
            }
            if (closeList.Count == 0)
            {
                // With nothing left to close, only the "Level" scene offers the exit dialog.
                if (LoadScene.sceneName == "Level")
                {
                    TRPlatform.ShowExitDialog();
                }
            }
            else
            {
                // Closes exactly one live window per key press, discarding dead entries above it
                // on the way down.
                do
                {
                    if (closeList[closeList.Count - 1].obj != null && closeList[closeList.Count - 1].obj.activeInHierarchy)
                    {
                        closeList[closeList.Count - 1].closeWindow();
                        closeList.RemoveAt(closeList.Count - 1);
                        break;
                    }
                    else
                    {
                        closeList.RemoveAt(closeList.Count - 1);
                    }
                }
                while (closeList.Count != 0);
            }
        }
    }
    public SceneName startScene = SceneName.Lobby;
    public bool isDebug = true;
    public bool isUseSdk = true;

}
/// <summary>
/// Pairs a window object with the callback that closes it, for closeList.
/// </summary>
public class CloseFunc
{
    public delegate void _FuncWithNoArgs();
    public GameObject obj;
    public _FuncWithNoArgs closeW;
    public CloseFunc(GameObject obj, _FuncWithNoArgs func)
    {
        this.obj = obj;
        closeW += func;
    }
    public void closeWindow()
    {
        if (closeW != null)
        {
            closeW();
        }
        // Cleared after the call so a second closeWindow does nothing.
        closeW = null;
    }

}
