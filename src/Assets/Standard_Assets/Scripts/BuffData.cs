public class BuffData
{
    /// <summary>
    /// 技能id
    /// </summary>
    public int id;
    /// <summary>
    /// 解锁关卡
    /// </summary>
    public int unlockLevel;
}
