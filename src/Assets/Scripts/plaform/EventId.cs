/// <summary>
/// 弹窗统计事件(TRPlatform.CustomEventPopup)
/// </summary>
public enum EventId
{
    popup_shop,//商城
    popup_buyProp,//购买道具
    popup_libao//礼包
}

public enum EventKey
{
    show,//弹出
    click,//点击购买
    close//关闭
}
