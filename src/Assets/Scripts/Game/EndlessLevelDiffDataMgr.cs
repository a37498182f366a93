/// <summary>
/// 无尽模式难度阶段: 分数达到 score 后换用的配置
/// </summary>
public class EndlessLevelDiffData
{
    public int score;//进入该难度的分数
    public int[] continueSameBallPer;//连续颜色出现概率
    public float baseSpeed;//速度
    public int[] levelColorList1;//颜色配置(第一条线)
    public int[] levelColorList2;//颜色配置(第二条线)
}
