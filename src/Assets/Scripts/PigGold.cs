/// <summary>
/// 存钱罐信息(PigMananger.pigGoldPrice)
/// </summary>
[System.Serializable]
public class PigGold
{
}
