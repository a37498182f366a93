/*
 * Drives one button in the level-select grid. setData fills in the level number, stars and lock
 * state from GameData.instance.levelData and GameBean.levelBeanList, and the click handler open
 * then acts on that state. setData has to run before any click, because open reads the levelID and
 * data it stores. Clicking a mode-3 level loads the Game scene directly, while any other level
 * adds the LevelInfor scene on top.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;


public class LevelSelectItemControl : MonoBehaviour
{
    public Text t_levelBack;
    public Text t_levelLight;

    public GameObject[] starList;

    public GameObject view_unlock;
    public GameObject view_lock;
    public GameObject i_bossLeve;

    int levelID;
    bool isLock;

    LevelData data;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(open);
    }

    public void setData(int levelID)
    {
        this.levelID = levelID;
        data = GameData.instance.levelData[levelID];
        // Only mode-3 levels show the boss marker.
        i_bossLeve.SetActive(data.gameMode == 3);//试炼模式的场景
        t_levelBack.text = (levelID + 1).ToString();
        t_levelLight.text = t_levelBack.text;
        // Lights the first levelStar of the three stars. For example, levelStar 2 shows stars 0
        // and 1 and hides star 2, and a value of 0 or below hides all three.
        for (int i = 0; i < 3; i++)
        {
            if (GameBean.levelBeanList[levelID].levelStar > i)
            {
                starList[i].SetActive(true);
            }
            else
            {
                starList[i].SetActive(false);
            }
        }

        view_lock.SetActive(false);
        view_unlock.SetActive(false);
        t_levelLight.gameObject.SetActive(false);
        t_levelBack.gameObject.SetActive(false);
        // Levels up to and including the progress index are unlocked, so progress 4 unlocks IDs 0
        // to 4. Only one number label is shown: the light one when levelStar is 0 or more, the
        // back one otherwise.
        if (levelID <= GameBean.getLevelProgrees())
        {
            view_unlock.SetActive(true);
            if (GameBean.levelBeanList[levelID].levelStar >= 0)
            {
                t_levelLight.gameObject.SetActive(true);
            }
            else
            {
                t_levelBack.gameObject.SetActive(true);
            }
            isLock = false;
        }
        else
        {
            isLock = true;
            view_lock.SetActive(true);
        }
    }

    void open()
    {
        if (isLock)
            return;
        if (MusicControl.instance)
            MusicControl.instance.playSound(SoundName.ui_click);
        GameBean.currentLevelID = levelID;
        if (data.gameMode == 3)//关卡为试炼场景
        {
            if (MusicControl.instance)
                MusicControl.instance.stopMusic();
            if (MusicControl.instance)
                MusicControl.instance.playSound(SoundName.ui_click);
            GameBean.selectGameMode = GameMode.Level;
            LoadScene.loadSceneLoadingHUD(SceneName.Game.ToString());
            // Hides the level and level-select controllers after the scene load is started, and
            // any exception thrown while doing so is ignored.
            try
            {
                if (LevelControl.instance)
                    LevelControl.instance.gameObject.SetActive(false);
                if (LevelSelectControl.instance)
                    LevelSelectControl.instance.gameObject.SetActive(false);
            }
            catch (System.Exception){}
        }
        else
        {
            LoadScene.loadSceneAdd(SceneName.LevelInfor.ToString());
        }
    }

}
