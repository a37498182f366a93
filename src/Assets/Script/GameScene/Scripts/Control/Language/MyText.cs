using UnityEngine.UI;

/// <summary>
/// 多语言文本: 显示 key 在当前语言下的文字
/// </summary>
public class MyText : Text
{
    [Language]
    public string key;

    void Awake()
    {
        updateText();
    }

    void OnEnable()
    {
        GameBean.updateText += updateText;
    }

    void OnDisable()
    {
        GameBean.updateText -= updateText;
    }

    void updateText()
    {
        if (!string.IsNullOrEmpty(key))
        {
            text = LanguageMananger.getText(key);
        }
    }
}
