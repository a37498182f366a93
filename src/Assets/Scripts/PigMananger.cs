/*
 * Keeps the piggy-bank level and gold count in static fields, loading them from PlayerPrefs on
 * Start and writing them back only when savePig is called.
 */
using UnityEngine;

/// <summary>
/// 存钱罐信息
/// </summary>
public class PigMananger : MonoBehaviour
{
    public static PigMananger instance;
    // 储存种类
    public static int pigLevel;
    // 储存数量
    public static int pigGolds;
    // 信息
    public PigGold pigGoldPrice;


    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        loadBean();
    }

    /// <summary>
    /// Static, so other code can save without a reference to the instance.
    /// </summary>
    public static void savePig()
    {
        PlayerPrefs.SetInt("pigLevel", pigLevel);
        PlayerPrefs.SetInt("pigGolds", pigGolds);
    }

    void loadBean()
    {
        pigLevel = PlayerPrefs.GetInt("pigLevel", 0);
        pigGolds = PlayerPrefs.GetInt("pigGolds", 0);
    }
}
