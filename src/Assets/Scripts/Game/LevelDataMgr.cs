using DG.Tweening.Plugins;
public class LevelData
{
    public int levelId;//关卡id 
    public int levelDifficulty;//关卡难度
    public int levelMiniMapID;//小地图ID
    public int[] levelColorList1;//颜色配置(难度低)
    public int[] levelColorList2;//颜色配置(难度高)
    public int reward;//通关奖励
    public int star1;//一星要求
    public int star2;//二星要求
    public int star3;//三星要求
    public int ballNum;//弹珠总数
    public float slowdownProgressPer;//预减速界面的时候距离终点还有多远就开始减速(0.8就是80%)
    public int[] continueSameBallPer;//连续颜色出现概率(Count用来加总总概率,0和1的概率是一,2是多出来的,比如20就是2出现的概率20%)
    public float BaseSpeed;//关卡开始速度
    public float EndSpeed;//关卡终点速度
    public int StartBalls;//关卡开始初始小球数量
    public float starPushSpeed;//大星星导致的后退速度
    public float starProgressPer;//大星星发生位置(进度条百分比） 
    public int gameMode;//游戏模式 - 1:连线消除 - 2:追踪爆炸 
}
