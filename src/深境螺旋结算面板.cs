using UnityEngine;

/// <summary>
/// 深境螺旋结算面板
/// </summary>
public class 深境螺旋结算面板 : MonoBehaviour
{
}
