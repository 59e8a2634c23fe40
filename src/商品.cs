using TMPro;
using UnityEngine;

/// <summary>
/// 旧商店中的一件商品
/// </summary>
public class 商品 : MonoBehaviour
{
    public void Init(string name)
    {
        GetComponentInChildren<TextMeshProUGUI>().text = name;
    }
}
