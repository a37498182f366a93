/*
 * A ScriptableObject asset describing one purchasable item: its type, key, coin and reward counts,
 * product ID, price strings, name and info keys, and a hot flag.
 */
using System;
using UnityEngine;



[Serializable]
public class IAPSettings : ScriptableObject 
{
	[Header("购买类型")]
	public IapType iapType;
	[Header("IAP Key:")]
	public string iapKey="iap_";
	[Header("IAP value(礼包的填金币数):")]
	public int value;
	[Header("IAP rewardValue(奖励金币,判断奖励金币显示状态,礼包填道具数):")]
	public int rewardValue;
	[Header("IAP 计费点ID(国内用):")]
	public string iapProductId="";
	[Header("IAP价格:")]
	public string iapPrice;
	[Header("IAP 商品名称Key")]
	public string iapNameKey;
	[Header("IAP 商品说明")]
	public string iapInforKey;
	[Header("IAP价格3个(道具用):")]
	public string iapPricex3="0";
	[Header("是否热卖:")]
	public bool isHot=false;
}
