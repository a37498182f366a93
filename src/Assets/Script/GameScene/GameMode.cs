/// <summary>
/// 游戏模式(GameBean.selectGameMode 的取值)
/// </summary>
public static class GameMode
{
    public const int Level = 0;//普通关卡
    public const int Endless = 1;//无尽模式
}
