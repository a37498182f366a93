/*
 * Loading screen that loads LoadScene.sceneName asynchronously with activation held back, showing
 * the percentage on text, a fill image and a slider. startLoading must run before finishLoading,
 * because it creates the operation. The Loading coroutine follows real progress, counts up to 100,
 * starts any additive scene, then activates the target scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadingHUDControl : MonoBehaviour
{
    public static LoadingHUDControl instance;

    private AsyncOperation async;
    private int toProgress;
    private int displayProgress;

    public Text t_progress;
    public Text t_tips;
    public Image i_progress;

    public Canvas mCanvas;
    public Camera mCamera;
    public GameObject spine_ren;

    public Transform ads_pos;

    public RectTransform trans_logo;

    public GameObject t_deletInfor;
    public GameObject t_loading;

    public Slider s_progress;

    static bool isShowNativeAds = false;
    static bool isFirstInGame;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        MusicControl.instance.playMusic(MusicName.loading);
        t_loading.SetActive(false);
        t_progress.text = "0%";
        i_progress.fillAmount = 0;
        s_progress.value = 0;

        if (!isShowNativeAds)
        {
            isShowNativeAds = true;
        }

    }

    public void startLoading()
    {
        t_loading.SetActive(true);
        async = LoadScene.loadSceneAsync(LoadScene.sceneName);
        // Holding activation keeps the target scene from replacing this screen until the coroutine
        // or finishLoading allows it.
        async.allowSceneActivation = false;
        StartCoroutine(Loading());

    }

    public void finishLoading()
    {
        async.allowSceneActivation = true;
    }

    //实际加载进程
    IEnumerator Loading()
    {
        yield return new WaitForEndOfFrame();

        // While activation is held back, Unity's progress stops at 0.9, so this loop ends there.
        // The inner loop catches the display up within one frame; for example, progress 0.45 shows
        // 45%.
        while (async.progress < 0.9f)
        {
            toProgress = (int)(async.progress * 100);
            while (displayProgress < toProgress)
            {
                displayProgress++;
                t_progress.text = displayProgress + "%";
                i_progress.fillAmount = displayProgress / 100f;
                s_progress.value = displayProgress / 100f;
            }
            yield return new WaitForEndOfFrame();
        }

        toProgress = 100;
        // The remaining percent rises one point per step, and a frame passes on about 80% of the
        // steps, so the tail moves roughly 1.25 points per frame.
        while (displayProgress < toProgress)
        {
            displayProgress++;
            t_progress.text = displayProgress + "%";
            i_progress.fillAmount = displayProgress / 100f;
            s_progress.value = displayProgress / 100f;
            if (Random.Range(0, 100) < 80)
            {
                yield return new WaitForEndOfFrame();
            }
        }

        yield return new WaitForEndOfFrame();

        // The additive scene load is started before the main scene is allowed to activate.
        if (!string.IsNullOrEmpty(LoadScene.addSceneName))
        {
            LoadScene.loadSceneAdd(LoadScene.addSceneName);
        }
        async.allowSceneActivation = true;
    }

    private void OnDestroy()
    {
        // Stops the loading music that Start began.
        MusicControl.instance.stopMusic();
    }
}
