/*
 * On a click, reads the Id from the slot name and the sprite from the child 图片, then shows the
 * monster or the character panel depending on PlayerManager.akumaOrCharGuide.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 图鉴场景中的卡片（角色卡与魔物卡）：点击后在图鉴管理器中显示它的详细信息。
/// 卡片放在名为 "Card"+Id 的卡槽中；不在图鉴场景时（关卡中的卡片）不做事
/// </summary>
public class 图鉴卡片 : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        if (图鉴管理器.Instance == null)
        {
            return;
        }
        // Example: a parent named Card12 gives id 12. If the text after the first four characters
        // is not a number, int.Parse throws.
        int id = int.Parse(transform.parent.name.Substring("Card".Length));
        Sprite sp = transform.Find("图片").GetComponent<Image>().sprite;
        if (Singleton<PlayerManager>.Instance.akumaOrCharGuide)
        {
            图鉴管理器.Instance.UpdateAkumaShowPanel(sp, Singleton<GameManager>.Instance.AkumaInfo.AkumaInfoList.Find(p => p.Id == id));
        }
        else
        {
            图鉴管理器.Instance.UpdateCharShowPanel(sp, Singleton<GameManager>.Instance.CharInfo.CharInfoList.Find(p => p.Id == id));
        }
    }
}
