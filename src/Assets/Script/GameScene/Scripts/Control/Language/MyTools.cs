/*
 * Reads a TextAsset from Resources and splits text into clean lines.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 文本资源工具
/// </summary>
public static class MyTools
{
    //读取 Resources 下的文本
    public static string loadTxt(string name)
    {
        TextAsset ta = (TextAsset)Resources.Load(name, typeof(TextAsset));
        return ta.text;
    }

    //按行拆分(去掉 \r 和末尾空行)
    public static string[] splitTxt(string text)
    {
        List<string> lines = new List<string>();
        foreach (string line in text.Split('\n'))
        {
            lines.Add(line.TrimEnd('\r'));
        }
        // Only trailing empty lines are dropped: "a\r\n\r\nb\r\n" splits to a, empty, b, empty,
        // and the loop removes the last one, giving a, empty, b.
        while (lines.Count > 0 && lines[lines.Count - 1].Length == 0)
        {
            lines.RemoveAt(lines.Count - 1);
        }
        return lines.ToArray();
    }
}
