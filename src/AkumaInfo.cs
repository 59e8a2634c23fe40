using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "AkumaInfo")]
public class AkumaInfo : ScriptableObject
{
    public List<AkumaInfoItem> AkumaInfoList = new List<AkumaInfoItem>();
}

[System.Serializable]
public class AkumaInfoItem
{
    public int Id;

    /// <summary>
    /// 名字
    /// </summary>
    public string Name;

    /// <summary>
    /// 权重
    /// </summary>
    public float Weight;

    /// <summary>
    /// 血量
    /// </summary>
    public int MaxHp;

    /// <summary>
    /// 简介
    /// </summary>
    public string Introduction;

    /// <summary>
    /// 速度
    /// </summary>
    public float Speed;

    public float SpeedFloat;

    /// <summary>
    /// 伤害
    /// </summary>
    public float Atk;

    /// <summary>
    /// 攻击间隔
    /// </summary>
    public float AtkItv;
}
