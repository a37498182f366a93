/*
 * Closes the Setting scene's cloud-save panel. Awake publishes the instance through a static field
 * for other scripts.
 */
using UnityEngine;

/// <summary>
/// 设置界面("Setting" 场景)
/// </summary>
public class SettingControl : MonoBehaviour
{
    public static SettingControl instance;

    public GameObject p_cloud; // 云存档面板

    void Awake()
    {
        instance = this;
    }

    public void click_closeCloud()
    {
        if (MusicControl.instance) MusicControl.instance.playSound(SoundName.ui_click);
        if (p_cloud) p_cloud.SetActive(false);//设置界面已关闭时面板已销毁
    }
}
