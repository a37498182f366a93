/*
 * Shows how many of one prop, chosen by propID, the player owns, and toggles whether it is
 * selected in the shared GameHUDControl.prop_select array. init reads the count again at Start and
 * each time GameBean.updateHUD fires. OnDestroy unsubscribes so the static event stops calling a
 * destroyed component. When none are owned, a click opens the market's buy dialog for this prop
 * instead of selecting it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectPropControl : MonoBehaviour
{
    public int propID;

    public Text t_num;

    public GameObject i_select;

    public GameObject i_add;

    int propNum;

    void Start()
    {
        init();
        GameBean.updateHUD += init;
    }

    void OnDestroy()
    {
        GameBean.updateHUD -= init;
    }

    void init()
    {
        propNum = GameBean.playerProp[propID];
        t_num.text = propNum.ToString();
        if (propNum == 0)
        {
            i_add.SetActive(true);
        }
        else
        {
            i_add.SetActive(false);
        }
    }

    public void click_select()
    {
        if (GuideManange.isDoGuide)
        {
            // During guide steps 13 to 15 a click only advances the guide. Step 16 advances the
            // guide and also toggles the selection, even when propNum is 0.
            if (GuideManange.guideIndex == (int)GuideIndex.guide_13 || GuideManange.guideIndex == (int)GuideIndex.guide_14 || GuideManange.guideIndex == (int)GuideIndex.guide_15)
            {
                GuideManange.nextStep();
                return;
            }
            else if (GuideManange.guideIndex == (int)GuideIndex.guide_16)
            {
                GuideManange.nextStep();

                if (MusicControl.instance != null)
                    MusicControl.instance.playSound(SoundName.select_prop);
                if (GameHUDControl.prop_select[propID])
                {
                    i_select.SetActive(false);
                    GameHUDControl.prop_select[propID] = false;
                }
                else
                {
                    i_select.SetActive(true);
                    GameHUDControl.prop_select[propID] = true;
                }
                return;
            }
        }

        // Outside those guide steps, toggling needs at least one owned prop, and the i_select
        // marker follows prop_select[propID].
        if (propNum > 0)
        {
            if (MusicControl.instance != null)
                MusicControl.instance.playSound(SoundName.select_prop);
            if (GameHUDControl.prop_select[propID])
            {
                i_select.SetActive(false);
                GameHUDControl.prop_select[propID] = false;
            }
            else
            {
                i_select.SetActive(true);
                GameHUDControl.prop_select[propID] = true;
            }
        }
        else
        {
            if (MusicControl.instance != null)
                MusicControl.instance.playSound(SoundName.ui_click);
            MarketControl.instance.showBuyProp(this.propID, this);
        }
    }
}
