using UnityEngine;

//游戏音效
public class SoundCenter : MonoBehaviour
{
    /// <summary>
    /// Filled in the inspector; nothing in this class sets them.
    /// </summary>
    public AudioClip Skill_use;//使用道具
    public AudioClip Win;//胜利
    public AudioClip Get_key;//获得钥匙
}
