using TMPro;
using UnityEngine;

/// <summary>
/// 教程列表中的一条
/// </summary>
public class 教程条目 : MonoBehaviour
{
    public void Init(string name)
    {
        GetComponentInChildren<TextMeshProUGUI>().text = name;
    }
}
