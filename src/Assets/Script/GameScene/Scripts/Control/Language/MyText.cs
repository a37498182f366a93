/*
 * Shows the text for key from LanguageMananger, set on Awake and again on each GameBean.updateText
 * while enabled; an empty key leaves the text untouched.
 */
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

    protected override void OnEnable()
    {
        base.OnEnable();
        GameBean.updateText += updateText;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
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
