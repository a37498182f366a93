/*
 * Keeps the tutorial step in a static index stored in PlayerPrefs under "guideIndex". Awake loads
 * and normalizes it. doGuide starts GuideControl's step coroutine only at guide_1, when the guide
 * is enabled and not already running. nextStep forwards to GuideControl only while isDoGuide is
 * set.
 */
using UnityEngine;

/// <summary>
/// Guide manange.
/// </summary>
public class GuideManange : MonoBehaviour
{

    public static GuideManange instance;

    public static int guideIndex = 0;

    public static bool isDoGuide = false;

    //读取并保存引导进度
    public void Awake()
    {
        instance = this;
        readGuideSave();
    }

    public static void saveGuideData()
    {
        Debug.Log("Guide Save !!");
        PlayerPrefs.SetInt("guideIndex", guideIndex);
    }

    /// <summary>
    /// A disabled guide, or any stored value above 1, becomes 100 and is written back; for example,
    /// a stored 3 is saved as 100.
    /// </summary>
    public static void readGuideSave()
    {
        guideIndex = PlayerPrefs.GetInt("guideIndex", 0);
        if (! FrameworkInit.instance.isShowGuide)
        {
            guideIndex = 100;
        }
        if (guideIndex > 1)
        {
            guideIndex = 100;
        }
        saveGuideData();
    }
    /// <summary>
    /// next instance 让引导进入下一步
    /// </summary>
    public static void nextStep()
    {
        if (!isDoGuide)
            return;
        // The GuideControl check lets both calls pass silently when no GuideControl instance is
        // present.
        if (GuideControl.instance)
        {
            GuideControl.instance.nextStep();
        }
    }

    public void doGuide()
    {
        if (isDoGuide || !FrameworkInit.instance.isShowGuide)
            return;
        if (GuideControl.instance)
        {
            if (guideIndex == (int)GuideIndex.guide_1)
                StartCoroutine(GuideControl.instance.doGuideStep());
        }
    }
}
