/*
 * Defines a Unity asset, creatable from the asset menu, that stores a list of serializable
 * per-character records edited in the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "CharInfo")]
public class CharInfo : ScriptableObject
{
    public List<CharInfoItem> CharInfoList = new List<CharInfoItem>();
}

[System.Serializable]
public class CharInfoItem
{
    public int Id;
    public string Name;
    public int Primogem;
    public int CD;
    public int MaxHp;
    public int QEnergy;
    public string WeaponType;
    public string Introduction;
    public string RewardIntroduction;
}
