/*
 * Runs the store screens: a panel that spends gold on props, a three-tab shop, and a panel that
 * grants endless-mode tickets after a rewarded video. Other scripts reach it through the static
 * instance set in Awake. showBuyProp records the chosen prop ID and the optional selector, and
 * buyProp and the close paths later read and clear them, so buyProp depends on a preceding
 * showBuyProp. Each panel that opens is added to FrameworkInit.closeList together with its close
 * method. Gold, props and ticket counts live in static GameBean fields that purchases change and
 * then save.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class MarketControl : MonoBehaviour
{
    public static MarketControl instance;

    /// <summary>
    /// Indexed by prop ID, the same index used for iapProp, so both arrays need an entry for every
    /// ID passed to showBuyProp.
    /// </summary>
    public Sprite[] spx_propIconList;
    [Header("购买道具:")]
    public GameObject p_buyProp; // 购买道具面板
    /// <summary>
    /// iapPrice and iapPricex3 are strings that buyProp parses with int.Parse, so they must hold
    /// plain integers or the purchase throws.
    /// </summary>
    public IAPSettings[] iapProp;
    public Text t_propName;
    public Text t_propInfor;
    public Text t_propPrice;
    public Text t_propPricex3;
    public Image i_propIcon;
    public Image i_propIconx3;
    /// <summary>
    /// Set by showBuyProp and cleared on close or auto-close; while set, a successful buyProp
    /// selects the bought prop through it.
    /// </summary>
    SelectPropControl spc; // 点击的那个技能分配器 
    /// <summary>
    /// The last ID given to showBuyProp; buyProp charges for and grants this prop.
    /// </summary>
    int tempPropID; // 点击那个道具  

    [Header("商城:")]
    public GameObject p_shop; // 商城
    public GameObject p_purchase;
    public GameObject p_prop;
    public GameObject p_skin;
    /// <summary>
    /// Active only while GameBean.isAdState is 0, as set by showNoAds.
    /// </summary>
    public GameObject i_item_ads_1; // 广告标志

    public Toggle toggle_purchase;
    public Toggle toggle_prop;
    public Toggle toggle_skin;

    [Header("皮肤:")]
    public ShopSkinControl[] skinList_p; // 皮肤列表
    public ShopSkinControl[] skinList_d; // 皮肤列表

    [Header("无尽入场券:")] public GameObject p_freeEndless; // 免费无尽入场券 
    public GameObject i_ticketAdd; // 入场券动画对象
    public Text t_getFreeNum; // 可获得次数
    public Image b_freeEndless;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // All three panels start hidden and are opened only through their show methods.
        p_shop.SetActive(false);
        p_buyProp.SetActive(false);
        p_freeEndless.SetActive(false);
        // Turning a toggle off sends -1, which matches no case in showPurchaseSwitch, so only the
        // toggle that turns on changes the visible tab.
        toggle_purchase.onValueChanged.AddListener((isOn) => { showPurchaseSwitch(isOn ? 0 : -1); });
        toggle_prop.onValueChanged.AddListener((isOn) => { showPurchaseSwitch(isOn ? 1 : -1); });
        toggle_skin.onValueChanged.AddListener((isOn) => { showPurchaseSwitch(isOn ? 2 : -1); });
    }


    /// <summary>
    /// 购买道具面板
    /// </summary>
    public void showBuyProp(int id, SelectPropControl _spc = null)
    {
        spc = _spc;


        tempPropID = id;
        // Pauses the HUD while the panel is open; click_closeBuyProp or autoCloseBuyProp resumes
        // it.
        if (GameHUDControl.instance) GameHUDControl.instance.buyPropPause();
        i_propIcon.sprite = spx_propIconList[tempPropID];
        i_propIconx3.sprite = spx_propIconList[tempPropID];
        t_propPrice.text = iapProp[tempPropID].iapPrice;
        t_propPricex3.text = iapProp[tempPropID].iapPricex3;
        t_propName.text = LanguageMananger.getText(iapProp[tempPropID].iapNameKey);
        t_propInfor.text = LanguageMananger.getText(iapProp[tempPropID].iapInforKey);
        p_buyProp.SetActive(true);
        FrameworkInit.closeList.Add(new CloseFunc(p_buyProp, click_closeBuyProp));
    }

    public void click_closeBuyProp()
    {
        if (MusicControl.instance) MusicControl.instance.playSound(SoundName.ui_click);
        p_buyProp.SetActive(false);
        if (GameHUDControl.instance) GameHUDControl.instance.buyPropContinue();
        spc = null;
    }

    // 购买道具
    public void buyProp(bool isGet3)
    {
        // With iapPrice "100" and iapPricex3 "250", a triple purchase costs 250 gold and grants 3
        // of the prop, and a single one costs 100 gold for 1.
        int totalPrice = isGet3 ? int.Parse(iapProp[tempPropID].iapPricex3) : int.Parse(iapProp[tempPropID].iapPrice);
        // Having exactly the price is enough; with too little gold the shop opens and the buy
        // panel and HUD pause are left as they were.
        if (totalPrice <= GameBean.playerGolds)
        {
            GameBean.addPlayerGolds(-totalPrice, true);
            GameBean.playerProp[tempPropID] += isGet3 ? 3 : 1;

            // Tracking per prop; IDs outside 0–5 still get the prop but no event here.
            switch (tempPropID)
            {
                case 0:
                    TRPlatform.FirebaseTrackResEvent(ADPlatform.FireBase_CostGoldItem_1,
                        totalPrice + "");
                    TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_PurchaselItem_1);          
                    TRPlatform.FirebaseResSink(totalPrice,ADPlatform.FireBase_CostGoldItem_1, "BuyItem_1");
                    break;
                case 1:
                    TRPlatform.FirebaseTrackResEvent(ADPlatform.FireBase_CostGoldItem_2,
                        totalPrice + "");
                    TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_PurchaselItem_2);             
                    TRPlatform.FirebaseResSink(totalPrice, ADPlatform.FireBase_CostGoldItem_2, "BuyItem_2");
                    break;
                case 2:
                    TRPlatform.FirebaseTrackResEvent(ADPlatform.FireBase_CostGoldItem_3,
                        totalPrice + "");
                    TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_PurchaselItem_3);                
                    TRPlatform.FirebaseResSink(totalPrice, ADPlatform.FireBase_CostGoldItem_3, "BuyItem_3");
                    break;
                case 3:
                    TRPlatform.FirebaseTrackResEvent(ADPlatform.FireBase_CostGoldItem_4,
                        totalPrice + "");
                    TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_PurchaselItem_4);
                    TRPlatform.FirebaseResSink(totalPrice, ADPlatform.FireBase_CostGoldItem_4, "BuyItem_4");
                    break;
                case 4:
                    TRPlatform.FirebaseTrackResEvent(ADPlatform.FireBase_CostGoldItem_5,
                        totalPrice + "");
                    TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_PurchaselItem_5);                    
                    TRPlatform.FirebaseResSink(totalPrice, ADPlatform.FireBase_CostGoldItem_5, "BuyItem_5");
                    break;
                case 5:
                    TRPlatform.FirebaseTrackResEvent(ADPlatform.FireBase_CostGoldItem_6,
                        totalPrice + "");
                    TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_PurchaselItem_6);
                    TRPlatform.FirebaseResSink(totalPrice, ADPlatform.FireBase_CostGoldItem_6, "BuyItem_6");
                    break;
            }

            switch (tempPropID)
            {
                case 0:
                case 1:
                case 2:
                    // The event name gets the 1-based level number appended, so currentLevelID 4
                    // gives suffix 5.
                    TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_PurchaseItem123In_Level_N + (GameBean.currentLevelID+1));
                    break;
                case 3:
                case 4:
                case 5:
                    TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_PurchaseItem456In_Level_N + (GameBean.currentLevelID + 1));
                    break;
            }


            int[][] getResOrder = new int[1][];
            // One reward row of {propID, count}, e.g. {2, 3} after buying three of prop 2.
            getResOrder[0] = new int[2] {tempPropID, isGet3 ? 3 : 1};

            TipsControl.instance.showGetRes(getResOrder);


            // The clicked selector is used only when the HUD does not already mark this prop as
            // selected.
            if (spc && !GameHUDControl.prop_select[tempPropID])
            {
                spc.click_select();
            }

            // Without a HUD the panel stays open after a successful buy; with one, skills are
            // refreshed and the panel closes through the coroutine.
            if (GameHUDControl.instance)
            {
                GameHUDControl.instance.initSkill();
                StartCoroutine(autoCloseBuyProp());
            }
            GameBean.savePlayerData();
        }
        else
        {
            showShop();
        }
    }

    /// <summary>
    /// Hides the panel at once but resumes the HUD only 1.5 seconds later.
    /// </summary>
    IEnumerator autoCloseBuyProp()
    {
        p_buyProp.SetActive(false);
        spc = null; 
        yield return new WaitForSeconds(1.5f);
        if (GameHUDControl.instance) GameHUDControl.instance.buyPropContinue(); 
    }


    public void showShop(bool isPurchaseTable = true)
    {
        p_shop.SetActive(true);
        // Refreshed on every open because SdkControl changes isAdState after the ad-removal
        // purchase.
        showNoAds();
        toggle_purchase.isOn = isPurchaseTable;
        // Runs whatever isPurchaseTable is, so the purchase tab is set up in either case.
        showPurchaseSwitch(0);

        FrameworkInit.closeList.Add(new CloseFunc(p_shop, click_closeShop));
    }

    public void showNoAds()
    {
        i_item_ads_1.SetActive(GameBean.isAdState == 0);
    }

    public void click_closeShop()
    {
        if (MusicControl.instance) MusicControl.instance.playSound(SoundName.ui_click);
        p_shop.SetActive(false);
    }

    /// <summary>
    /// 0 shows purchases, but only when the remote switch "pay_estimate" is on; 1 shows props; 2
    /// shows skins; any other value leaves the panels alone but still plays the click sound.
    /// </summary>
    void showPurchaseSwitch(int tab)
    {
        if (MusicControl.instance) MusicControl.instance.playSound(SoundName.ui_click);
        switch (tab)
        {
            case 0:
                p_purchase.SetActive(TRPlatform.getSwichState("pay_estimate"));
                p_prop.SetActive(false);
                p_skin.SetActive(false);
                break;
            case 1:
                p_purchase.SetActive(false);
                p_prop.SetActive(true);
                p_skin.SetActive(false);
                break;
            case 2:
                p_purchase.SetActive(false);
                p_prop.SetActive(false);
                p_skin.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// 免费入场券 
    /// </summary>
    public void show_getFreeEndless()
    {
        
        if (MusicControl.instance) MusicControl.instance.playSound(SoundName.ui_click);
        // Updates the ad button before the panel appears; i_ticketAdd is hidden so its animation
        // plays only after a grant.
        setADButtonState();
        i_ticketAdd.SetActive(false);
        p_freeEndless.SetActive(true);
        // The localized label followed by the remaining claims, e.g. the label then "3".
        t_getFreeNum.text = LanguageMananger.getText("key_endlessFreeNum") + GameBean.endlessGetEnterTicket;
        FrameworkInit.closeList.Add(new CloseFunc(p_freeEndless, click_closeEndless));
    }


    public void click_closeEndless()
    {
        if (MusicControl.instance) MusicControl.instance.playSound(SoundName.ui_click);
        p_freeEndless.SetActive(false);
    }

    public void click_getFreeEndless()
    {
        if (MusicControl.instance) MusicControl.instance.playSound(SoundName.ui_click);
        // With no claims left a tip is shown and no video is requested.
        if (GameBean.endlessGetEnterTicket <= 0)
        {
            TipsControl.instance.showTips("key_noNum");
            return;
        }

        // Without the SDK the reward is granted directly, with no video.
        if (FrameworkInit.instance.isUseSdk)
        {
            if (TRPlatform.HasVideo(ADPlatform.PAGE_TICKETS))
            {
                TRPlatform.cleanFinishWatchVideo();
                TRPlatform.FinishWatchVideo += getFreeEndless;
                TRPlatform.ShowVideo(ADPlatform.PAGE_TICKETS, true);
                TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_ClickScrollAD);
            }
            else
            {
                TipsControl.instance.showNoAdsTips();
            }
        }
        else
        {
            getFreeEndless();
        }
    }

    public void getFreeEndless()
    {
        i_ticketAdd.SetActive(false);
        // Turning the object off and then on activates it again so its animation starts over.
        i_ticketAdd.SetActive(true);
        // Each claim adds 5 tickets and uses one claim, e.g. 10 tickets and 2 claims become 15 and
        // 1; the count check lives in click_getFreeEndless.
        GameBean.endlessEnterTicket += 5;
        GameBean.endlessGetEnterTicket--;
        t_getFreeNum.text = LanguageMananger.getText("key_endlessFreeNum") + GameBean.endlessGetEnterTicket;
        TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_FinishScrollAD);
        LevelControl.instance.updateEndlessTicket();
        GameBean.saveEndlessData();
    }

    #region  看广告按钮效果表现

    /// <summary>
    /// Reapplies the button state once per second for as long as the coroutine runs.
    /// </summary>
    IEnumerator logicDisableAdsButton()
    {
        while (true)
        {
            setADButtonState();
            yield return new WaitForSeconds(1);
        }
    }

    void setADButtonState()
    {
        // Visibility follows isShowVideoEnter, and the grey look below follows video availability
        // and remaining claims.
        if (TRPlatform.isShowVideoEnter())
        {
            b_freeEndless.gameObject.SetActive(true);
            t_getFreeNum.gameObject.SetActive(true);
        }
        else
        {
            b_freeEndless.gameObject.SetActive(false);
            t_getFreeNum.gameObject.SetActive(false);
        }

        Image[] images = b_freeEndless.GetComponentsInChildren<Image>();
        Text[] texts = b_freeEndless.GetComponentsInChildren<Text>();

        // With a video ready and a nonzero claim count the default material is restored; otherwise
        // every image and text under the button gets mat_grey.
        if (TRPlatform.HasVideo(ADPlatform.PAGE_TICKETS) && GameBean.endlessGetEnterTicket != 0)
        {
            for (int i = 0; i < images.Length; i++)
            {
                images[i].material = null;
            }

            for (int i = 0; i < texts.Length; i++)
            {
                texts[i].material = null;
            }
        }
        else
        {
            for (int i = 0; i < images.Length; i++)
            {
                images[i].material = FrameworkInit.instance.mat_grey;
            }

            for (int i = 0; i < texts.Length; i++)
            {
                texts[i].material = FrameworkInit.instance.mat_grey;
            }
        }
    }

    #endregion
}
