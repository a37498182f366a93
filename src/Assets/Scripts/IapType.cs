/// <summary>
/// 购买类型
/// </summary>
public enum IapType
{
    gold,//计费购买(金币包、礼包、去广告、存钱罐)
    prop//金币购买道具
}
