/// <summary>
/// 弹窗统计事件(TRPlatform.CustomEventPopup)
/// </summary>
public enum EventId
{
}

public enum EventKey
{
}
