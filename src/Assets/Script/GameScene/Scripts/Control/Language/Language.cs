/// <summary>
/// 游戏语言, 值为 LanguageData 表的语言列序号(ch, de, en, es, fr, it, pt, ru)
/// </summary>
public enum Language
{
    chinese,
    german,
    english,
    spanish,
    french,
    italian,
    portuguese,
    russian
}
