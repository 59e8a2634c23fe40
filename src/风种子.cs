using UnityEngine;

/// <summary>
/// 御风而行小游戏中落在格子上的风种子
/// </summary>
public class 风种子 : MonoBehaviour
{
    public int lineNum;
}
