/// <summary>
/// 存钱罐金币信息: 每级存钱罐可存的金币上限
/// </summary>
[System.Serializable]
public class PigGold
{
    public int[] maxGolds = { 1000, 2000, 4000, 8000 };
}
