/*
 * Wraps SceneManager loads and keeps the target scene names in static fields that outlive the
 * scene change. loadSceneLoadingHUD records the names, opens the LoadingHUD scene and hooks
 * sceneLoaded. When LoadingHUD arrives, the hook removes itself and makes
 * LoadingHUDControl.instance run startLoading.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 场景加载
/// </summary>
public static class LoadScene
{
    public static string sceneName;//当前主场景
    public static string addSceneName;//加载界面完成后叠加的场景

    public static void loadNewScene(string name)
    {
        sceneName = name;
        SceneManager.LoadScene(name);
    }

    //叠加场景(异步: 加载界面加载中时排在主场景之后完成)
    public static void loadSceneAdd(string name)
    {
        SceneManager.LoadSceneAsync(name, LoadSceneMode.Additive);
    }

    public static void unLoadSceneAsync(string name)
    {
        SceneManager.UnloadSceneAsync(name);
    }

    public static AsyncOperation loadSceneAsync(string name)
    {
        return SceneManager.LoadSceneAsync(name, LoadSceneMode.Single);
    }

    //经加载界面加载场景 name, 完成后叠加场景 add
    public static void loadSceneLoadingHUD(string name, string add = null)
    {
        sceneName = name;
        addSceneName = add;
        // Removing the handler first stops a repeated call from attaching it twice.
        SceneManager.sceneLoaded -= onLoadingHUDLoaded;
        SceneManager.sceneLoaded += onLoadingHUDLoaded;
        SceneManager.LoadScene("LoadingHUD");
    }

    //加载界面出现后(在其 Start 之后)开始加载
    static void onLoadingHUDLoaded(Scene scene, LoadSceneMode mode)
    {
        // Any other scene that loads in the meantime leaves the handler attached.
        if (scene.name != "LoadingHUD")
            return;
        SceneManager.sceneLoaded -= onLoadingHUDLoaded;
        LoadingHUDControl.instance.Invoke("startLoading", 0);
    }
}
