/// <summary>
/// 音效名称
/// </summary>
public enum SoundName
{
    ui_click,//按钮点击
    select_prop,//选择道具
    ui_getreward,//获得奖励
    open_box,//开宝箱
    unopen_box,//钥匙不足
    star_1,//一星
    star_2,//二星
    star_3//三星
}

/// <summary>
/// 背景音乐名称
/// </summary>
public enum MusicName
{
    loading,//加载界面
    bg_lobby,//主界面
    bg_chapter1,
    bg_chapter2,
    bg_chapter3,
    bg_chapter4,
    bg_chapter5,
    bg_chapter6,
    bg_chapter7
}
