/// <summary>
/// 场景名称(与场景文件同名, ToString() 后加载)
/// </summary>
public enum SceneName
{
    Lobby,//启动菜单
    Level,//主界面
    LevelSelect,//选关
    LevelInfor,//登关界面
    Game,//游戏
    Endless,//无尽模式选择
    YangCheng,//技能养成
    Sign,//签到
    Setting,//设置
    Awheel//转盘
}
