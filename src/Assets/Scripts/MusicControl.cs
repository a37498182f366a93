/*
 * Plays looping music and one-shot sounds through two AudioSources that Awake adds to its own
 * object, reachable through the static instance. Clips load lazily from Resources/Audio by enum
 * name and are cached. Update copies the static isMute to both sources each frame, while
 * GameBean's isMusicOn and isSoundOn gate playback when it is requested.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 背景音乐和音效(启动场景, FrameworkInit 的子物体)
/// </summary>
public class MusicControl : MonoBehaviour
{
    public static MusicControl instance;
    public static bool isMute = false;//静音(如播放视频广告时)

    AudioSource music;//背景音乐
    AudioSource sound;//音效
    bool isPause;
    Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

    void Awake()
    {
        instance = this;
        music = gameObject.AddComponent<AudioSource>();
        music.loop = true;
        sound = gameObject.AddComponent<AudioSource>();
    }

    void Update()
    {
        music.mute = isMute;
        sound.mute = isMute;
    }

    AudioClip getClip(string clipName)
    {
        if (!clips.ContainsKey(clipName))
        {
            clips.Add(clipName, Resources.Load<AudioClip>("Audio/" + clipName));
        }
        return clips[clipName];
    }

    public void playMusic(MusicName musicName)
    {
        // Requesting the track that is already set keeps its clip, so it resumes or keeps playing
        // rather than restarting.
        if (music.clip == null || music.clip.name != musicName.ToString())
        {
            stopMusic();
            music.clip = getClip(musicName.ToString());
        }
        playMusic();
    }

    //继续或重新播放当前音乐
    public void playMusic()
    {
        if (music.clip == null || GameBean.isMusicOn == 0)
            return;
        // isPause separates a paused track, which resumes where it stopped, from a stopped one,
        // which plays from the start.
        if (isPause)
        {
            music.UnPause();
        }
        else if (!music.isPlaying)
        {
            music.Play();
        }
        isPause = false;
    }

    public void pauseMusic()
    {
        if (!music.isPlaying)
            return;
        music.Pause();
        isPause = true;
    }

    public void stopMusic()
    {
        music.Stop();
        isPause = false;
    }

    public void playSound(SoundName soundName)
    {
        if (GameBean.isSoundOn == 0 || isMute)
            return;
        sound.clip = getClip(soundName.ToString());
        sound.PlayOneShot(sound.clip);
    }
}
