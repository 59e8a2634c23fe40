/*
 * Defines a ScriptableObject asset holding a serializable list of weapon records, each an Id, a
 * name and introduction text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "WeaponInfo")]
public class WeaponInfo : ScriptableObject
{
    public List<WeaponInfoItem> WeaponInfoList = new List<WeaponInfoItem>();
}
/// <summary>
/// 武器信息条目
/// </summary>
[Serializable]
public class WeaponInfoItem
{
    public int Id;
    public string Name;
    public string Introduction;
}
