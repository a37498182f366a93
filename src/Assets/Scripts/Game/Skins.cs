/// <summary>
/// 皮肤种类
/// </summary>
public enum Skins
{
    paitai,//炮台
    dongkou//洞口
}

/// <summary>
/// 皮肤状态(GameBean.skin_state_p / skin_state_d 的取值)
/// </summary>
public enum SkinState
{
    notPurchased = 0,//未购买
    yetPurchased = 1,//已购买
    selected = 2//使用中
}
