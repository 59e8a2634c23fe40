/*
 * Defines a ScriptableObject asset, creatable from the Unity Create menu, that holds a list of
 * serializable per-level records edited in the Inspector.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "LevelInfo")]
public class LevelInfo : ScriptableObject
{
    public List<LevelInfoItem> LevelInfoList = new List<LevelInfoItem>();
}
/// <summary>
/// 关卡信息条目
/// </summary>
[Serializable]
public class LevelInfoItem
{
    public int Id;
    public string Name;
    public string PlaceName;
    public string Scene;
    public int WaveNum;
    public string RewardName;
    public float GridAlpha;
    /// <summary>
    /// Kept as plain strings; nothing here parses or checks them.
    /// </summary>
    public string MajorWaveNumStr;
    public string AkumaTypesStr;
    public int AkumaFactor;
    public string Mode;
    public int Score_1Star;
    public int Score_2Star;
    public int Score_3Star;
}
