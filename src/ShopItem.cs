/*
 * Fills one shop entry's name text, price text and picture from a ShopInfoItem.
 */
using UIFrameWork;
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
    public Text goodNameTxt;
    public Text priceTxt;
    public Image goodImg;
    public void SetItem(ShopInfoItem item)
    {
        // A null item returns early, so the previous texts and sprite stay on screen.
        if (item == null)
        {
            return;
        }

        goodNameTxt.text = item.Name;
        priceTxt.text = item.price.ToString();
        goodImg.sprite = item.image;
    }
}
