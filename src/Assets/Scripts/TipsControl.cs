/*
 * Shows three popups: a reward list, a short tip that hides itself and an offline notice. Awake
 * stores the static instance and hides all three panels, so none shows at start. Texts come from
 * LanguageMananger keys, and the reward and offline texts are built from the arguments before the
 * panel opens.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示框、获得奖励面板、离线提示(启动场景)
/// </summary>
public class TipsControl : MonoBehaviour
{
    public static TipsControl instance;

    [Header("获得奖励:")]
    public GameObject p_getRes; // 获得奖励面板
    public Text t_getRes; // 奖励列表
    [Header("提示:")]
    public GameObject p_tips; // 提示框
    public Text t_tips;
    [Header("离线:")]
    public GameObject p_offline; // 离线提示面板
    public Text t_offline;

    void Awake()
    {
        instance = this;
        p_getRes.SetActive(false);
        p_tips.SetActive(false);
        p_offline.SetActive(false);
    }

    /// <summary>
    /// 显示获得的奖励(奖励已由调用者发放), 每行 {资源id, 数量}: 0-5 道具, 6 金币
    /// </summary>
    public void showGetRes(int[][] res)
    {
        string s = "";
        for (int i = 0; i < res.Length; i++)
        {
            // Ids 0-5 map to key_prop_name_1 to key_prop_name_6 by adding one. For {{6, 100}, {2,
            // 3}}, the text is the gold name x100, a newline, then the third prop name x3.
            string resName = res[i][0] == 6 ? "key_gold" : "key_prop_name_" + (res[i][0] + 1);
            s += LanguageMananger.getText(resName) + " x" + res[i][1] + (i < res.Length - 1 ? "\n" : "");
        }
        t_getRes.text = s;
        p_getRes.SetActive(true);
        GameBean.FuncUpdateHUD(); // 奖励已发放: 先刷新界面(如选道具的数量)
    }

    public void click_closeGetRes()
    {
        if (MusicControl.instance) MusicControl.instance.playSound(SoundName.ui_click);
        p_getRes.SetActive(false);
        GameBean.FuncUpdateHUD();
    }

    /// <summary>
    /// 短提示, 2秒后自动隐藏
    /// </summary>
    public void showTips(string key)
    {
        t_tips.text = LanguageMananger.getText(key);
        p_tips.SetActive(true);
        // Cancelling first restarts the 2-second timer, so a new tip stays the full time instead
        // of closing with the old one.
        CancelInvoke("hideTips");
        Invoke("hideTips", 2f);
    }

    void hideTips()
    {
        p_tips.SetActive(false);
    }

    public void showNoAdsTips()
    {
        showTips("key_noAds");
    }

    public void showCloudTips(string key)
    {
        showTips(key);
    }

    /// <summary>
    /// 离线提示: 离开的时长
    /// </summary>
    public void showOffline(int hours, TimeSpan elapsed)
    {
        // The hours come from the whole total, not the day-wrapped part: 26 h 5 min elapsed
        // replaces ~ with 26:05.
        t_offline.text = LanguageMananger.getText("key_offline").Replace("~", (int)elapsed.TotalHours + ":" + elapsed.Minutes.ToString("00"));
        p_offline.SetActive(true);
        FrameworkInit.closeList.Add(new CloseFunc(p_offline, click_closeOffline));
    }

    public void click_closeOffline()
    {
        if (MusicControl.instance) MusicControl.instance.playSound(SoundName.ui_click);
        p_offline.SetActive(false);
    }
}
