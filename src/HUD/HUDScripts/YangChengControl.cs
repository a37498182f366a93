/*
 * Runs the skill upgrade panel. The arrays are indexed in parallel by skill index. Start registers
 * the close handler, stops the effects, draws every skill row and restores the saved selection.
 * selectSkill stores and saves which skill is highlighted. upgrade spends gold to raise one
 * skill's level, then redraws the rows and saves the player and skill data.
 */
using UnityEngine;
using UnityEngine.UI;

public class YangChengControl : MonoBehaviour
{

    public GameObject[] obj_select;

    public GameObject[] b_upgrade;
    public GameObject[] i_max;

    public Text[] t_lv;
    public Text[] t_infor;
    public Text[] t_price;

    public ParticleSystem[] eff_upgradeList;

    /// <summary>
    /// Effects are stopped here so that each one plays only when its skill is upgraded. The close
    /// handler is registered against this GameObject.
    /// </summary>
    void Start()
    {
        FrameworkInit.closeList.Add(new CloseFunc(this.gameObject, click_close));
        for (int i = 0; i < eff_upgradeList.Length; i++)
        {
            eff_upgradeList[i].Stop();
        }

        updateUI();
        selectSkill(GameBean.skill_select_index);
    }

    /// <summary>
    /// Loops over t_lv's length, so every other per-skill array and yangchengData need at least
    /// that many entries. The price and "~" addition values are read at the current level. For
    /// example, with a price array of length 5, a skill counts as maxed at level 4, and its button
    /// is swapped for the max marker.
    /// </summary>
    void updateUI()
    {
        for (int i = 0; i < t_lv.Length; i++)
        {
            t_lv[i].text = "Lv." + GameBean.skillLv[i];
          
            t_price[i].text = GameData.instance.yangchengData[i].price[GameBean.skillLv[i]] + "";
            t_infor[i].text = LanguageMananger.getText("key_yc_infor_" + (i + 1)).Replace("~",GameData.instance.yangchengData[i].additionPer[GameBean.skillLv[i]]+"");
            if (GameBean.skillLv[i] >= GameData.instance.yangchengData[i].price.Length - 1)
            {
                b_upgrade[i].SetActive(false);
                i_max[i].SetActive(true);
            }
        }
    }

    void disableSelect()
    {
        for (int i = 0; i < obj_select.Length; i++)
        {
            obj_select[i].SetActive(false);
        }
    }

    public void click_close()
    {
        MusicControl.instance.playSound(SoundName.ui_click);
        LoadScene.unLoadSceneAsync(SceneName.YangCheng.ToString());
    }

    /// <summary>
    /// Clears every highlight, then shows only the chosen one. It saves right away so the selection
    /// persists; id must index obj_select.
    /// </summary>
    public void selectSkill(int id)
    {
        disableSelect();
        GameBean.skill_select_index = id;
        obj_select[id].SetActive(true);
        GameBean.saveSkillData();
    }

    /// <summary>
    /// When gold is below the current level's price, it opens the shop and changes nothing.
    /// Otherwise it logs a per-skill event for ids 0 to 2, plus a cost event suffixed with the
    /// price.
    /// </summary>
    public void upgrade(int id)
    {
        if (GameBean.playerGolds < GameData.instance.yangchengData[id].price[GameBean.skillLv[id]])
        {
            MarketControl.instance.showShop(true);
        }
        else
        {        
            switch(id)
            {
                case 0:
                    TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_UseLevelUpSkill_1);
                    break;
                case 1:
                    TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_UseLevelUpSkill_2);
                    break;
                case 2:
                    TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_UseLevelUpSkill_3);
                    break;
            }
            TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_CostLevelUpAll + "_" + GameData.instance.yangchengData[id].price[GameBean.skillLv[id]]);

            // The price is read before the level is incremented, so the charge matches the price
            // shown in the row.
            GameBean.addPlayerGolds(GameData.instance.yangchengData[id].price[GameBean.skillLv[id]] * -1);
            GameBean.skillLv[id]++;

            // Redraws the rows, the HUD gold and the saves only after the level change, so all of
            // them reflect the new level.
            eff_upgradeList[id].Play();
            updateUI();
            GameBean.FuncUpdateHUD();
            GameBean.saveSkillData();
            GameBean.savePlayerData();
        }
    }
}
