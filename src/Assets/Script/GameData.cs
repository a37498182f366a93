/*
 * Loads the level, endless map, endless difficulty and growth skill lists from JSON under Data/
 * when constructed, and publishes itself as instance. ControlOfPl and Scenes read these lists, so
 * construction must come first.
 */
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 游戏配置数据, 读取 Resources/Data/ 下的 json
/// </summary>
public class GameData
{
    public static GameData instance;

    public List<LevelData> levelData;//关卡
    public List<LevelData> levelEndlessData;//无尽模式地图
    public List<EndlessLevelDiffData> endlessLevelDiffData;//无尽模式难度阶段
    public List<YangChengData> yangchengData;//养成技能

    public GameData()
    {
        instance = this;
        levelData = load<LevelData>("LevelData");
        levelEndlessData = load<LevelData>("LevelEndlessData");
        endlessLevelDiffData = load<EndlessLevelDiffData>("EndlessLevelDiffData");
        yangchengData = load<YangChengData>("YangChengData");
    }

    static List<T> load<T>(string name)
    {
        // Each file must hold a JSON array of T.
        return JsonMapper.ToObject<List<T>>(MyTools.loadTxt("Data/" + name));
    }
}
