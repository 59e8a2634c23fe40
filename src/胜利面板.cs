using UnityEngine;

/// <summary>
/// 胜利面板
/// </summary>
public class 胜利面板 : MonoBehaviour
{
}
