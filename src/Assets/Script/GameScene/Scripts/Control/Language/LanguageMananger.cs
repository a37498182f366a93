/*
 * Loads a tab-separated text table into eight per-language dictionaries that map a key to its
 * text, and looks up strings by key. The static lookups load the table on first use, so they work
 * without an instance. Creating an instance also registers it and creates GameData.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageMananger
{
    static LanguageMananger m_instance;

    public static LanguageMananger instance
    {
        get
        {
            if (m_instance == null)
            {
                // If no instance is registered, the constructor registers the new object, so later
                // reads return that same object.
                return new LanguageMananger();
            }
            return m_instance;
        }
        set { m_instance = value; }
    }

    public LanguageMananger()
    {
        m_instance = this;
        new GameData();
        loadData();
    }

    static List<Dictionary<string, string>> languageDict = new List<Dictionary<string, string>>();

    static void loadData()
    {
        // The list is cleared first, and the dictionaries are added only after every row parses.
        // If a row throws, the list stays empty and the next lookup loads again.
        languageDict.Clear();
        string[] allLines = MyTools.splitTxt(MyTools.loadTxt("LanguageData"));

        //将数据分类提取 按语言分类
        Dictionary<string, string> ch = new Dictionary<string, string>();
        Dictionary<string, string> de = new Dictionary<string, string>();
        Dictionary<string, string> en = new Dictionary<string, string>();
        Dictionary<string, string> es = new Dictionary<string, string>();
        Dictionary<string, string> fr = new Dictionary<string, string>();
        Dictionary<string, string> it = new Dictionary<string, string>();
        Dictionary<string, string> pt = new Dictionary<string, string>();
        Dictionary<string, string> ru = new Dictionary<string, string>();

        // Row 0 is skipped as a header. Each row needs nine tab-separated columns: the key, then
        // one text per language. A short row throws, and so does a repeated key in Dictionary.Add.
        for (int i = 1; i < allLines.Length; i++)
        {
            string[] oneLine = allLines[i].Split('\t');
            ch.Add(oneLine[0], oneLine[1]);
            de.Add(oneLine[0], oneLine[2]);
            en.Add(oneLine[0], oneLine[3]);
            es.Add(oneLine[0], oneLine[4]);
            fr.Add(oneLine[0], oneLine[5]);
            it.Add(oneLine[0], oneLine[6]);
            pt.Add(oneLine[0], oneLine[7]);
            ru.Add(oneLine[0], oneLine[8]);
        }
        // The order of adding sets the index that getText uses: 0 ch, 1 de, 2 en, 3 es, 4 fr, 5
        // it, 6 pt, 7 ru. For example, language 2 reads the fourth column.
        languageDict.Add(ch);
        languageDict.Add(de);
        languageDict.Add(en);
        languageDict.Add(es);
        languageDict.Add(fr);
        languageDict.Add(it);
        languageDict.Add(pt);
        languageDict.Add(ru);
    }

    public static string getText(string key)
    {
        if (languageDict.Count == 0)
        {
            loadData();
        }

        // A key not in the table throws KeyNotFoundException instead of returning a default.
        return languageDict[(int)GameBean.gameLanguage][key];
    }

    public static string getText(int language, string key)
    {
        if (languageDict.Count == 0)
        {
            loadData();
        }
        return languageDict[language][key];
    }

}
