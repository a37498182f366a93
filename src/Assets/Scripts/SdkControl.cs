/*
 * Turns purchase and offer callbacks from TRPlatform into rewards, tracking events and saved
 * totals. Start subscribes successCallBack and getOffer and calls CheckPay, and OnDestroy removes
 * both handlers. The string overload looks up the product in skuList and, on result 0, passes it
 * to the IAPSettings overload, which grants by the product's name, updates the running purchase
 * total in PlayerPrefs and saves GameBean data. A share coroutine waits on a static flag that
 * OnApplicationPause clears when the app resumes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class SdkControl : MonoBehaviour
{
    public static SdkControl instance;

    /// <summary>
    /// Searched by successCallBack; each entry's name selects the reward and its iapPrice is parsed
    /// as a float.
    /// </summary>
    public IAPSettings[] skuList;

    /// <summary>
    /// Set true by ShowShare and cleared when the app resumes.
    /// </summary>
    private static bool isPause = false;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // These handlers are removed again in OnDestroy, so a destroyed instance stays off the
        // events.
        TRPlatform.PurchaseItemComplete += successCallBack;
        TRPlatform.CheckPay();
        TRPlatform.FinishOffer += getOffer; //领取Offer成功回调
    }

    void OnDestroy()
    {
        TRPlatform.PurchaseItemComplete -= successCallBack;
        TRPlatform.FinishOffer -= getOffer; //领取Offer成功回调
    }

    // 支付成功回调
    public void successCallBack(int result, string iapProductId)
    {
        IAPSettings iapSetting = null;
        // Linear search; the first matching entry wins, so later duplicates are ignored.
        for (int i = 0; i < skuList.Length; i++)
        {
            // Google builds match the incoming ID against iapKey, and other builds match against
            // iapProductId.
            if (FrameworkInit.instance.isGoogleVersion)
            {
                if (skuList[i].iapKey.Equals(iapProductId))
                {
                    iapSetting = skuList[i];
                    break;
                }
            }
            else
            {
                if (skuList[i].iapProductId.Equals(iapProductId))
                {
                    iapSetting = skuList[i];
                    break;
                }
            }
        }

        // 0: 支付成功
        if (result == 0)
        {
            successCallBack(iapSetting);
        }
    }

    // 领取Offer成功回调
    public void getOffer(int coins)
    {
        // Offer coins go straight into the gold balance.
        GameBean.addPlayerGolds(coins, true);
    }

    public void successCallBack(IAPSettings iapData)
    {
        // iapPrice must parse as a float; the same value is added to the totals further down.
        TRPlatform.AdjustTrackPurchaseEvent(float.Parse(iapData.iapPrice), ADPlatform.Adjust_IAP_Event,
            ADPlatform.FireBase_IAP_Event);
        TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_IAP_User, ADPlatform.FireBase_IAP_User);

        // This switch only sends a per-product event; the next one grants the reward, and
        // "iap_ads" appears only there.
        switch (iapData.name)
        {
            case "iap_golds_0":
                TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_PurchaseIAP_1);
                break;
            case "iap_golds_1":
                TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_PurchaseIAP_2);
                break;
            case "iap_golds_2":
                TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_PurchaseIAP_3);
                break;
            case "iap_golds_3":
                TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_PurchaseIAP_4);
                break;
            case "iap_libao_1":
                TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_PurchaseIAP_5);
                break;
            case "iap_libao_2":
                TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_PurchaseIAP_6);
                break;
            case "iap_pig_0":
                TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_PurchaseIAP_7);
                break;
            case "iap_pig_1":
                TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_PurchaseIAP_8);
                break;
            case "iap_pig_2":
                TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_PurchaseIAP_9);
                break;
            case "iap_pig_3":
                TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_PurchaseIAP_10);
                break;
        }

        switch (iapData.name)
        {
            case "iap_ads":
                TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_Removead_Event, ADPlatform.FireBase_Removead_Event);
                TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_Removead_User, ADPlatform.FireBase_Removead_User);
                // With isAdState 1, showNoAds hides the ad badge, which it shows only for 0.
                GameBean.isAdState = 1;
                if (GameHUDControl.instance) GameHUDControl.instance.disableAdsButton();
                MarketControl.instance.showNoAds();
                GameBean.saveAdsState();
                SaveNoAdsState();
                break;
            case "iap_golds_0":
            case "iap_golds_1":
            case "iap_golds_2":
            case "iap_golds_3":
                GameBean.totalPrice += float.Parse(iapData.iapPrice);
                // Base value plus bonus, e.g. 500 + 100 gives 600 gold and the reward row {6,
                // 600}; 6 is the gold row ID used alongside prop IDs 0–5.
                int golds = iapData.value + iapData.rewardValue;
                GameBean.addPlayerGolds(golds, false);
                int[][] getResOrder = new int[1][];
                getResOrder[0] = new int[2] {6, golds};
                TipsControl.instance.showGetRes(getResOrder);
                TRPlatform.FirebaseTrackResEvent(ADPlatform.FireBase_GetGoldIAP, golds + "");
                TRPlatform.FirebaseResSource(golds, ADPlatform.FireBase_GetGoldIAP, iapData.name);
                break;
            case "iap_libao_1":
                GameBean.totalPrice += float.Parse(iapData.iapPrice);
                GameBean.addPlayerGolds(iapData.value, false);
                // Adds one of every prop in playerProp, while the reward rows list gold and props
                // 0–5 with one each.
                for (int i = 0; i < GameBean.playerProp.Length; i++)
                {
                    GameBean.playerProp[i]++;
                }

                getResOrder = new int[7][];
                getResOrder[0] = new int[] {6, iapData.value};
                getResOrder[1] = new int[] {0, 1};
                getResOrder[2] = new int[] {1, 1};
                getResOrder[3] = new int[] {2, 1};
                getResOrder[4] = new int[] {3, 1};
                getResOrder[5] = new int[] {4, 1};
                getResOrder[6] = new int[] {5, 1};
                TipsControl.instance.showGetRes(getResOrder);
                TRPlatform.FirebaseTrackResEvent(ADPlatform.FireBase_GetGoldIAP, iapData.value + "");
                TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_Iap299_Event, ADPlatform.FireBase_Iap299_Event);
                TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_Iap299_User, ADPlatform.FireBase_Iap299_User);
                TRPlatform.FirebaseResSource(iapData.value, ADPlatform.FireBase_GetGoldIAP, iapData.name);
                break;
            case "iap_libao_2":
                GameBean.totalPrice += float.Parse(iapData.iapPrice);
                GameBean.addPlayerGolds(iapData.value, false);
                // Same as the smaller pack, but with four of each prop.
                for (int i = 0; i < GameBean.playerProp.Length; i++)
                {
                    GameBean.playerProp[i] += 4;
                }

                getResOrder = new int[7][];
                getResOrder[0] = new int[] {6, iapData.value};
                getResOrder[1] = new int[] {0, 4};
                getResOrder[2] = new int[] {1, 4};
                getResOrder[3] = new int[] {2, 4};
                getResOrder[4] = new int[] {3, 4};
                getResOrder[5] = new int[] {4, 4};
                getResOrder[6] = new int[] {5, 4};
                TipsControl.instance.showGetRes(getResOrder);
                TRPlatform.FirebaseTrackResEvent(ADPlatform.FireBase_GetGoldIAP, iapData.value + "");
                TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_Iap1699_Event, ADPlatform.FireBase_Iap1699_Event);
                TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_Iap1699_User, ADPlatform.FireBase_Iap1699_User);
                TRPlatform.FirebaseResSource(iapData.value, ADPlatform.FireBase_GetGoldIAP, iapData.name);
                break;
            case "iap_pig_0":
            case "iap_pig_1":
            case "iap_pig_2":
            case "iap_pig_3":
                GameBean.totalPrice += float.Parse(iapData.iapPrice);
                // Computed the same way as the gold packs: base value plus bonus.
                int pigGolds = iapData.value + iapData.rewardValue;
                GameBean.addPlayerGolds(pigGolds, false);
                getResOrder = new int[1][];
                getResOrder[0] = new int[2] {6, pigGolds};
                TipsControl.instance.showGetRes(getResOrder);
                TRPlatform.FirebaseTrackResEvent(ADPlatform.FireBase_GetGoldIAP, pigGolds + "");
                TRPlatform.FirebaseResSource(pigGolds, ADPlatform.FireBase_GetGoldIAP, iapData.name);
                break;
        }
        
        // Reloads the stored total (0 if absent) and adds this price; e.g. 25.50 stored plus 9.99
        // gives 35.49, which reaches 30 and sends the event, as does every purchase after that.
        GameBean.playerPurchaseTotal = PlayerPrefs.GetFloat("playerPurchaseTotal", 0);
        GameBean.playerPurchaseTotal += float.Parse(iapData.iapPrice);
        if (GameBean.playerPurchaseTotal >= 30)
        {
            TRPlatform.AdjustTrackEvent(ADPlatform.Adjust_Iap30_User, ADPlatform.FireBase_Iap30_User);
        }
        PlayerPrefs.SetFloat("playerPurchaseTotal", GameBean.playerPurchaseTotal);
        PlayerPrefs.SetFloat("playerPurchaseTotal", GameBean.playerPurchaseTotal);

        // Refreshes the HUD skills, and any purchase that reaches this point sets isVip to 1
        // before saving.
        if (GameHUDControl.instance) GameHUDControl.instance.initSkill();
        GameBean.isVip = 1;
        GameBean.saveGameData();
    }

    public static void SaveNoAdsState()
    {
    }

    void OnApplicationPause(bool pause)
    {
        // Only a resume clears the flag; pausing leaves it as it is.
        if (!pause)
        {
            isPause = false;
        }
    }

    #region  分享

    /// <summary>
    /// Opens the share sheet, then waits one frame at a time until the app resumes. If more than 6
    /// seconds have passed and isShare is still 0, it becomes 1; for example, a return after 8
    /// seconds sets it, while one after 4 seconds does not.
    /// </summary>
    public static IEnumerator ShowShare()
    {
        DateTime dt_start = DateTime.Now;
        isPause = true;
        TRPlatform.ShowShare();
        while (isPause)
        {
            yield return null;
        }

        if ((DateTime.Now - dt_start).TotalSeconds > 6 && GameBean.isShare == 0)
        {
            GameBean.isShare = 1;
            yield return new WaitForEndOfFrame();
        }
    }

    #endregion
}
