using UnityEngine;

/// <summary>
/// 深境螺旋界面
/// </summary>
public class 深境螺旋界面 : MonoBehaviour
{
}
