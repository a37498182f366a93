/*
 * Starts the lobby music when the menu opens. The play button clicks, loads the Level scene and
 * logs the launch event; both sounds need MusicControl.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuControl : MonoBehaviour
{
    void Start()
    {
        if (MusicControl.instance)
            MusicControl.instance.playMusic(MusicName.bg_lobby);


    }

    public void click_play()
    {
        if (MusicControl.instance)
            MusicControl.instance.playSound(SoundName.ui_click);
        LoadScene.loadNewScene(SceneName.Level.ToString());
        TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_LaunchGame);
    }
}
