/*
 * Defines a Unity ScriptableObject asset holding a skin mode, item ID, price and hot-sale flag.
 */
using UnityEngine;

[System.Serializable]
public class SkinData : ScriptableObject
{
    [Header("皮肤模式")]
    public Skins skin;
    [Header("物件ID")]
    public int id;
    [Header("价格")]
    public int price;
    [Header("是否热销")]
    public bool isHot;
}
