/*
 * One entry in the endless list. setData fills the name, star icons and lock state, then refreshes
 * once itself, because the delegate subscription only happens later in Start. On each refresh,
 * only the item whose id matches endlessSelectIndex highlights its frame and sends its details to
 * EndlessControl.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndlessItemControl : MonoBehaviour
{
    private int id;
    [SerializeField]
    [Header("星星:")]
    private GameObject[] i_starList;
    [SerializeField]
    private GameObject i_kuang;
    [SerializeField]
    private GameObject i_lock;
    private LevelData ldData;

    [SerializeField]
    private Text t_name;

    // Use this for initialization
    void Start()
    {
        EndlessControl.instance.updateUI += updateUI;
    }


    private void updateUI()
    {
        if (EndlessControl.instance.endlessSelectIndex == id)
        {
            i_kuang.SetActive(true);
            // The lock view shows when total endless stars are below this entry's levelDifficulty,
            // for example 4 stars against a difficulty of 6.
            EndlessControl.instance.showView(id,
                GameBean.getEndlessStar() < ldData.levelDifficulty, GameBean.endlessStarCollect[id]);
            EndlessControl.instance.t_endlessName.text = LanguageMananger.getText("key_endlessName_" + (id + 1));
        }
        else
        {
            i_kuang.SetActive(false);
        }
    }


    public void setData(int id)
    {
        i_lock.SetActive(true);

        this.id = id;
        t_name.text = LanguageMananger.getText("key_endlessName_" + (id + 1));
        ldData = GameData.instance.levelEndlessData[id];
        // Entry 0 is always unlocked; the others unlock only through the star check below.
        if (id == 0)
        {
            i_lock.SetActive(false);
        }
        for (int i = 0; i < i_starList.Length; i++)
        {
            if (i < GameBean.endlessStarCollect[id])
            {
                i_starList[i].SetActive(true);
            }
            else
            {
                i_starList[i].SetActive(false);
            }
        }

        // Total stars equal to the difficulty already unlock the entry.
        if (GameBean.getEndlessStar() >= ldData.levelDifficulty)
        {
            i_lock.SetActive(false);
        }

        updateUI();
    }


    public void click_select()
    {
        EndlessControl.instance.endlessSelectIndex = id;
        string word = LanguageMananger.getText("key_sceneUnlockNeed");
        // The "~" placeholder in the localized text is replaced by the difficulty plus a space.
        EndlessControl.instance.t_unlockNeed.text = word.Replace("~", ldData.levelDifficulty + " ");

        EndlessControl.instance.updateHUD();
    }

}
