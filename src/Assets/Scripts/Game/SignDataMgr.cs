/// <summary>
/// Holds two integer arrays, resType and resNum, with no behaviour of its own.
/// </summary>
public class SignData
{
    public int[] resType;
    public int[] resNum;
}
