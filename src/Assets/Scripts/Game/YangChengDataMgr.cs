/// <summary>
/// 养成技能: 每级的升级价格和加成
/// </summary>
public class YangChengData
{
    /// <summary>
    /// price and additionPer are indexed by the same level.
    /// </summary>
    public int[] price;//从该等级升级的价格(最后一级为满级)
    public float[] additionPer;//该等级的加成百分比
}
