using UnityEngine;

/// <summary>
/// 关卡内弹出的教程面板
/// </summary>
public class 教程面板 : MonoBehaviour
{
    public void Show(string name, bool b)
    {
        gameObject.SetActive(true);
    }
}
