/*
 * Init stores the good's name. A click hands the name to the shop manager as the pending purchase
 * and for the detail panel. Before Init runs the name is null.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 旧商店中的一件商品：显示商品名，点击后成为商店要购买的商品并显示详情
/// </summary>
public class 商品 : MonoBehaviour, IPointerClickHandler
{
    private string goodName;

    public void Init(string name)
    {
        goodName = name;
        GetComponentInChildren<TextMeshProUGUI>().text = name;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        商店管理器.Instance.shopItemName = goodName;
        商店管理器.Instance.UpdateGoodPanel(goodName);
    }
}
