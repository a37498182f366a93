/// <summary>
/// Plain per-level record of an id, a star count and a key flag.
/// </summary>
public class LevelBean
{
    public int levelId;
    public int levelStar;
    public bool isGetKey;//是否获得过钥匙
}
