/*
 * Defines a ScriptableObject asset, listed in the Create menu under Shop, that holds serializable
 * shop records with name, introduction text, price and sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ShopInfo", menuName = "Shop/ShopInfo")]
public class ShopInfo : ScriptableObject
{
    public List<ShopInfoItem> ShopInfoList = new List<ShopInfoItem>();
}
/// <summary>
/// 商店信息条目
/// </summary>
[Serializable]
public class ShopInfoItem
{
    public int Id;
    public string Name;
    public string Introduction;
    public int price;
    public Sprite image;
    public string tpye;
}
