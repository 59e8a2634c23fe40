using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 本局已选择的Buff
/// </summary>
public class Buff管理器 : MonoBehaviour
{
    public static Buff管理器 Instance;
    public List<string> buffList = new List<string>();

    private void Awake()
    {
        Instance = this;
    }
}
