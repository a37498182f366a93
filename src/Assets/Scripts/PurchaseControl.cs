/*
 * Drives one shop item from its IAPSettings: Start fills the price, quantity, reward and hot-badge
 * labels, and buy carries out the purchase. Gold-type items are real-money purchases, sent either
 * to the phone platform store or straight to SdkControl's success callback. Prop-type items are
 * paid for with in-game gold from GameBean. They add one or three of the item to the player's
 * stock, log Firebase events, show a reward tip and save. isBuyPropx3 chooses the single or triple
 * price and quantity for both the display and the purchase.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
// 购买(钻石 存钱罐 继续 宝石礼包)
public class PurchaseControl : MonoBehaviour
{
    public IAPSettings iapData;
    public GameObject i_hot;
    public Text t_price;
    public Text t_value;
    public Text t_value_prop;
    public Text t_rewardValue;
    public Text t_price_original;
    public Text[] t_propValueList;
    /// <summary>
    /// Set in Start from iapType, so it is false until Start has run.
    /// </summary>
    bool isProp = false; // 是否为道具商品
    /// <summary>
    /// Set per button in the Inspector; read both when labels are shown and when gold is charged.
    /// </summary>
    public bool isBuyPropx3 = false;   // 是否购买道具三倍

    void Start()
    {
        isProp = iapData.iapType == IapType.prop;
        // Only real-money items get the currency prefix; prop prices are in-game gold and are
        // shown as a bare number.
        string currency = iapData.iapType == IapType.gold ? "¥ " : "";

        if (isProp)
        {
            if (isBuyPropx3)
            {
                t_price.text = currency + iapData.iapPricex3;
                if (i_hot) i_hot.SetActive(iapData.isHot);
            }
            else
            {
                t_price.text = currency + iapData.iapPrice;
                i_hot.SetActive(false);
            }
        }
        else
        {
            t_price.text = currency + iapData.iapPrice;
            // Non-prop items show iapPricex3 beside the normal price when that label exists.
            if (t_price_original) t_price_original.text = currency + iapData.iapPricex3;
            if (i_hot) i_hot.SetActive(iapData.isHot);
        }

        if (t_value) t_value.text = "x " + iapData.value.ToString();
        if (t_value_prop) t_value_prop.text = "x " + iapData.rewardValue.ToString();

        // Every label in this list shows the same rewardValue.
        for (int i = 0; i < t_propValueList.Length; i++)
        {
            t_propValueList[i].text = "x " + iapData.rewardValue.ToString();
        }

        // The reward row is hidden by deactivating the label's parent whenever rewardValue is zero
        // or negative.
        if (t_rewardValue && iapData.rewardValue > 0)
        {
            t_rewardValue.transform.parent.gameObject.SetActive(true);
            t_rewardValue.text = "x " + iapData.rewardValue;
        }
        else if (t_rewardValue)
        {
            t_rewardValue.transform.parent.gameObject.SetActive(false);
        }
    }

    public void buy()
    {
        if (iapData.iapType == IapType.gold)
        {
            // Goes to the platform store only on a phone while isPaySuccess is false; in every
            // other case the reward is granted at once through successCallBack.
            if (!FrameworkInit.instance.isPaySuccess && TRPlatform.isPhonePlatform())
            {
                if (FrameworkInit.instance.isGoogleVersion)
                {
                    // The Google build passes only the product key; other builds pass the whole
                    // IAPSettings serialized as JSON.
                    TRPlatform.PurchaseItem(iapData.iapKey);
                }
                else
                {
                    TRPlatform.PurchaseItem(JsonMapper.ToJson(iapData));
                }
            }
            else
            {
                SdkControl.instance.successCallBack(iapData);
            }
        }
        else if (iapData.iapType == IapType.prop)
        {
            // 购买道具 
            buy(int.Parse(iapData.iapProductId));
        }
    }

    /// <summary>
    /// 购买道具
    /// </summary>
    /// <param name="id"></param>
    void buy(int id)
    {
        // Prices are stored as strings, so int.Parse throws on non-numeric text. Example: with
        // iapPricex3 "250", a triple purchase costs 250 gold and grants 3 items.
        int totalPrice = isBuyPropx3 ? int.Parse(iapData.iapPricex3) : int.Parse(iapData.iapPrice);
        // Having exactly the price is enough; gold can reach zero.
        if (totalPrice <= GameBean.playerGolds)
        {
            GameBean.addPlayerGolds(-totalPrice, false);
            // iapProductId is used as the index into playerProp.
            GameBean.playerProp[id] += isBuyPropx3 ? 3 : 1;

            // Ids 0 to 5 each log their own Firebase events; any other id still gets the item but
            // logs nothing.
            switch (id)
            {
                case 0:
                    TRPlatform.FirebaseTrackResEvent(ADPlatform.FireBase_CostGoldItem_1,
                        totalPrice + "");
                    TRPlatform.FirebaseTrackEvent(
                        ADPlatform.FireBase_PurchaselItem_1);                
                    TRPlatform.FirebaseResSink(totalPrice, ADPlatform.FireBase_CostGoldItem_1,"BuyItem_1");
                    break;
                case 1:
                    TRPlatform.FirebaseTrackResEvent(ADPlatform.FireBase_CostGoldItem_2,
                        totalPrice + "");
                    TRPlatform.FirebaseTrackEvent(
                        ADPlatform.FireBase_PurchaselItem_2);                 
                    TRPlatform.FirebaseResSink(totalPrice, ADPlatform.FireBase_CostGoldItem_2, "BuyItem_2");
                    break;
                case 2:
                    TRPlatform.FirebaseTrackResEvent(ADPlatform.FireBase_CostGoldItem_3,
                        totalPrice + "");
                    TRPlatform.FirebaseTrackEvent(
                        ADPlatform.FireBase_PurchaselItem_3);                     
                    TRPlatform.FirebaseResSink(totalPrice, ADPlatform.FireBase_CostGoldItem_3, "BuyItem_3");
                    break;
                case 3:
                    TRPlatform.FirebaseTrackResEvent(ADPlatform.FireBase_CostGoldItem_4,
                        totalPrice + "");
                    TRPlatform.FirebaseTrackEvent(
                        ADPlatform.FireBase_PurchaselItem_4);                     
                    TRPlatform.FirebaseResSink(totalPrice, ADPlatform.FireBase_CostGoldItem_4, "BuyItem_4");
                    break;
                case 4:
                    TRPlatform.FirebaseTrackResEvent(ADPlatform.FireBase_CostGoldItem_5,
                        totalPrice + "");
                    TRPlatform.FirebaseTrackEvent(
                        ADPlatform.FireBase_PurchaselItem_5);                     
                    TRPlatform.FirebaseResSink(totalPrice, ADPlatform.FireBase_CostGoldItem_5,"BuyItem_5");
                    break;
                case 5:
                    TRPlatform.FirebaseTrackResEvent(ADPlatform.FireBase_CostGoldItem_6,
                        totalPrice + "");
                    TRPlatform.FirebaseTrackEvent(ADPlatform.FireBase_PurchaselItem_6);                   
                    TRPlatform.FirebaseResSink(totalPrice, ADPlatform.FireBase_CostGoldItem_6,"BuyItem_6");
                    break;
            }

            // showGetRes takes a list of {item id, count} pairs; this purchase yields one pair.
            int[][] getResOrder = new int[1][];
            getResOrder[0] = new int[2] {id, isBuyPropx3 ? 3 : 1};
            TipsControl.instance.showGetRes(getResOrder);

            // Saves only after the gold has been deducted and the item granted.
            GameBean.savePlayerData();
        }
        else
        {
            // When gold is short, nothing is charged and the shop is opened instead.
            MarketControl.instance.showShop();
        }
    }
}
