/*
 * Endless-mode selection screen. Start creates one EndlessItemControl per entry in
 * levelEndlessData, and each item subscribes to updateUI. Picking an item sets endlessSelectIndex
 * and calls updateHUD, which refreshes every item, and the selected item then fills the shared
 * detail view through showView. Playing spends a ticket after a one-second delay and loads the
 * Game scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndlessControl : MonoBehaviour
{
    public static EndlessControl instance;

    public delegate void NoArgeFunction();
    public NoArgeFunction updateUI;

    public Sprite[] miniMapList;
    public Image i_miniMap;

    public Transform trans_itemParent;

    public Transform i_ticket;
    public GameObject[] i_starList;
    public GameObject obj_endlessItem;
    public GameObject view_unlock;
    public GameObject view_lock;
    public GameObject i_mask;

    public Text t_unlockNeed;
    public Text t_endlessName;
    public Text t_endlessStar;

    [HideInInspector]
    public int endlessSelectIndex;

    void Awake()
    {
        // Assigned in Awake so that items created in Start, and their own Start methods, can reach
        // this instance.
        instance = this;
    }

    void Start()
    {
        FrameworkInit.closeList.Add(new CloseFunc(this.gameObject, click_close));
        i_mask.SetActive(false);
        i_ticket.gameObject.SetActive(false);

        // Shows the player's total endless stars against the maximum, for example "7/15".
        t_endlessStar.text = GameBean.getEndlessStar() + "/" + GameBean.getEndlessStarMax();


        for (int i = 0; i < GameData.instance.levelEndlessData.Count; i++)
        {
            GameObject obj = Instantiate(obj_endlessItem, trans_itemParent);
            obj.SetActive(true);
            obj.transform.localScale = Vector3.one;
            obj.GetComponent<EndlessItemControl>().setData(i);

        }
    }


    public void click_play()
    {
        // With no ticket left, the free-endless offer is shown instead; with a ticket, the mask
        // and ticket image stay visible during the one-second delay.
        if (GameBean.endlessEnterTicket > 0)
        {
            i_mask.SetActive(true);
            i_ticket.gameObject.SetActive(true);
            Invoke("playGame", 1f);
        }
        else
        {
            MarketControl.instance.show_getFreeEndless();
        }

    }

    void playGame()
    {
        // The mode and index must be set before the scene load, so that GameLevelControl in the
        // Game scene loads "EndlessLevel " + (endlessSelectIndex + 1).
        GameBean.endlessEnterTicket--;
        GameBean.selectGameMode = GameMode.Endless;
        GameBean.currentLevelID = endlessSelectIndex;
        LevelControl.instance.updateEndlessTicket();
        LoadScene.loadSceneLoadingHUD(SceneName.Game.ToString());
        GameBean.saveEndlessData();
    }
    public void click_close()
    {
        MusicControl.instance.playSound(SoundName.ui_click);
        LoadScene.unLoadSceneAsync(SceneName.Endless.ToString());
    }


    /// <summary>
    /// Calls every subscribed item's updateUI; nothing happens while no item has subscribed.
    /// </summary>
    public void updateHUD()
    {
        if (updateUI != null)
            updateUI();
    }

    /// <summary>
    /// 显示内容
    /// </summary>
    /// <param name="id"></param>
    /// <param name="isShowLock"></param>
    /// <param name="star">星星数量</param>
    public void showView(int id, bool isShowLock, int star)
    {
        // Both views are hidden first so that only the one chosen by isShowLock ends up active.
        view_lock.SetActive(false);
        view_unlock.SetActive(false);
        i_miniMap.sprite = miniMapList[id];
        // Lights the first star icons; with star 2 and three icons, indices 0 and 1 show and index
        // 2 hides.
        for (int i = 0; i < i_starList.Length; i++)
        {
            if (i < star)
            {
                i_starList[i].SetActive(true);
            }
            else
            {
                i_starList[i].SetActive(false);
            }
        }

        if (isShowLock)
        {
            view_lock.SetActive(true);
        }
        else
        {
            view_unlock.SetActive(true);
        }

    }
}
