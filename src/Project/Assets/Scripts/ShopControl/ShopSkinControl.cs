/*
 * Drives one shop entry for a skin. It shows the skin's hot badge and price, and shows at most one
 * of the buy, select or selected buttons, based on the state array in GameBean for the skin's
 * category. Buying spends gold and marks the skin as purchased. Selecting moves every owned skin
 * of that category back to purchased and marks this one selected. Both actions then save state and
 * refresh the HUD, and each entry keeps its redraw subscribed to GameBean.updateHUD for as long as
 * it exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopSkinControl : MonoBehaviour
{
    /// <summary>
    /// sd.skin chooses the state array (skin_state_p or skin_state_d) and sd.id indexes it, so id
    /// must be below that array's length.
    /// </summary>
    public SkinData sd;  //对应的数据
    public GameObject b_buy;  //购买按钮
    public GameObject b_select;  //选择按钮
    public GameObject b_isSelect;  //以选择
    public GameObject i_hot;
    public Text t_price;
    // Start is called before the first frame update
    void Start()
    {
        // The badge and price label are set once here, not in updateData, so later changes to sd
        // are not shown.
        i_hot.SetActive(sd.isHot);
        t_price.text = "" + sd.price;
        GameBean.updateHUD += updateData;
        updateData();
    }

    void OnDestroy()
    {
        // The event lives on GameBean and outlives this object, so removing the handler keeps a
        // destroyed entry from being redrawn.
        GameBean.updateHUD -= updateData;
    }

    /// <summary>
    /// All three buttons are hidden first and then at most one is shown. A state value matching
    /// none of the three cases leaves the entry with no button.
    /// </summary>
    void updateData(){
        b_buy.SetActive(false);
        b_select.SetActive(false);
        b_isSelect.SetActive(false);
        switch (sd.skin)
        {
            case Skins.paitai:
                if (GameBean.skin_state_p[sd.id] == (int)SkinState.notPurchased)
                {
                    b_buy.SetActive(true);
                }else if (GameBean.skin_state_p[sd.id] == (int)SkinState.yetPurchased)
                {
                     b_select.SetActive(true);
                }else if (GameBean.skin_state_p[sd.id] == (int)SkinState.selected)
                {
                    b_isSelect.SetActive(true);
                }
                break;
            case Skins.dongkou:
                if (GameBean.skin_state_d[sd.id] ==(int) SkinState.notPurchased)
                {
                    b_buy.SetActive(true);
                }else if (GameBean.skin_state_d[sd.id] == (int)SkinState.yetPurchased)
                {
                    b_select.SetActive(true);
                }else if (GameBean.skin_state_d[sd.id] ==(int) SkinState.selected)
                {
                    b_isSelect.SetActive(true);
                }
                break;
        }
    }
    //选择该皮肤
    public void SelectSkin()
    {
        switch (sd.skin)
        {
            //选择炮台皮肤
            case Skins.paitai:
                //将皮肤信息保存
                for (int i = 0; i < GameBean.skin_state_p.Length; i++)
                {
                    // Every owned skin in the category drops back to yetPurchased, which clears
                    // any earlier selection so that only one can end up selected. Unpurchased
                    // skins are left as they are.
                    if (GameBean.skin_state_p[i] != (int)SkinState.notPurchased)
                    {
                        GameBean.skin_state_p[i] = (int)SkinState.yetPurchased;
                    }
                }
                // Only a skin that is already owned becomes selected.
                if (GameBean.skin_state_p[sd.id] == (int)SkinState.yetPurchased)
                {
                    GameBean.skin_state_p[sd.id] = (int)SkinState.selected;
                    
                    // Paitai skins get odd numbers and dongkou skins get even ones, so both share
                    // the "skinp" keys without clashing. For example, id 0 gives 1 here and 2
                    // below, and id 1 gives 3 and 4.
                    int skinSid = sd.id*2+1;
                    // The stored flag makes the use event fire only the first time each skin is
                    // selected, as long as the saved prefs are kept.
                    if (PlayerPrefs.GetInt("skinp"+skinSid, 0)==0)
                    {
                        TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_UseSkin_N + skinSid);
                        PlayerPrefs.SetInt("skinp"+skinSid, 1);
                        
                    }
                }
                
                break;
            //选择胴体皮肤
            case Skins.dongkou:
                for (int i = 0; i < GameBean.skin_state_d.Length; i++)
                {
                    if (GameBean.skin_state_d[i] != (int)SkinState.notPurchased)
                    {
                        GameBean.skin_state_d[i] = (int)SkinState.yetPurchased;
                    }
                }
                if (GameBean.skin_state_d[sd.id] == (int)SkinState.yetPurchased)
                {
                    GameBean.skin_state_d[sd.id] = (int)SkinState.selected;
                    
                    int skinSid = sd.id*2+2;
                    if (PlayerPrefs.GetInt("skinp"+skinSid, 0)==0)
                    {
                        TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_UseSkin_N + skinSid);
                        PlayerPrefs.SetInt("skinp"+skinSid, 1);
                    }
                }
                break;
        }
        // The refresh and save run after either branch, even when no state changed.
        GameBean.FuncUpdateHUD();
        //保存皮肤状态
        GameBean.saveSkinState();
    }
    //购买该皮肤
    public void buySkin()
    {
        // Nothing is bought unless the skin is still unpurchased, but the saves and HUD refresh
        // after the switch run on every call.
        switch (sd.skin)
        {
            //购买炮台皮肤
            case Skins.paitai:
                if (GameBean.skin_state_p[sd.id] ==(int)SkinState.notPurchased)
                {
                    // Example: with 500 gold and a price of 300, the purchase goes through and 200
                    // remains. With 250 gold, the shop opens instead. A bought skin becomes
                    // yetPurchased, not selected, so it still has to be selected.
                    if (GameBean.playerGolds >= sd.price)
                    {
                        GameBean.addPlayerGolds(-sd.price, true);
                        GameBean.skin_state_p[sd.id] = (int)SkinState.yetPurchased;
                        
                        //数据埋点(购买皮肤)-道具-购买皮肤
                        TRPlatform.FirebaseTrackResEvent(ADPlatform.FireBase_CostSkinAll,sd.price.ToString());
                        // Only ids 1 and 2 send an extra skin-specific purchase event below. Other
                        // ids send just these two cost events.
                        TRPlatform.FirebaseResSink(sd.price, ADPlatform.FireBase_CostSkinAll,"CostSkinAll");
                        //数据埋点(购买皮肤)-指定购买
                        if (sd.id ==1)
                        {
                            // 火枪池塘冰箱
                            TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_PurchaseSkin_3);
                        }else if (sd.id ==2)
                        {
                            // 能量炮盐池珊瑚
                            TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_PurchaseSkin_5);
                        }
                    }
                    else
                    {
                        //钱不够
                        MarketControl.instance.showShop(true);
                        
                        
                    }
                }
                break;
            //购买胴体皮肤
            case Skins.dongkou:
                if (GameBean.skin_state_d[sd.id] == (int)SkinState.notPurchased)
                {
                    if (GameBean.playerGolds >= sd.price)
                    {
                        GameBean.addPlayerGolds(-sd.price, true);
                        GameBean.skin_state_d[sd.id] = (int)SkinState.yetPurchased;
                        
                        TRPlatform.FirebaseTrackResEvent(ADPlatform.FireBase_CostSkinAll,sd.price.ToString());
                        TRPlatform.FirebaseResSink(sd.price, ADPlatform.FireBase_CostSkinAll,"CostSkinAll");
                        
                        // As in the paitai branch, ids 1 and 2 send an extra event, but a
                        // different purchase event for each.
                        if (sd.id ==1)
                        {
                            //火花棉花糖
                            TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_PurchaseSkin_4);
                        }else if (sd.id ==2)
                        {
                            //能量果汁
                            TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_PurchaseSkin_6);
                        }
                    }
                    else
                    {
                        //钱不够
                        MarketControl.instance.showShop(true);
                        
                    }
                }
                break;
        }
        //保存金币数据
        GameBean.savePlayerData();
        //将皮肤状态保存
        GameBean.saveSkinState();
        //更新界面
        GameBean.FuncUpdateHUD();
    }
}
