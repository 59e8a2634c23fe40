using UnityEngine;

/// <summary>
/// 角色卡片：在队伍配置面板中选入卡片栏，战斗中用来放置角色
/// </summary>
public class 角色卡片 : MonoBehaviour
{
    public CharInfoItem charInfoItem;
    public CardState CardState;
    //是否正拿着这张卡准备放置
    public bool WantPlace;
    public bool CanChoose = true;
    //关卡指定的卡，不能移出卡片栏
    public bool isLocked;
    //队伍配置面板中的卡槽
    private Transform slot;

    public void AlignCard(Transform slot)
    {
        this.slot = slot;
    }

    /// <summary>
    /// 选入卡片栏的第一个空卡槽
    /// </summary>
    public void AddCard()
    {
        卡片栏 cardBar = UIManager.Instance.CardBar;
        if (!CanChoose || cardBar.ChosenCards.Contains(this))
        {
            return;
        }
        Transform target = cardBar.CardsGroup.transform.Find("Card" + cardBar.ChosenCards.Count.ToString());
        if (target == null)
        {
            return;
        }
        cardBar.ChosenCards.Add(this);
        Singleton<PlayerManager>.Instance.NewCards.Add(charInfoItem.Id);
        transform.SetParent(target, false);
        transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 放回队伍配置面板，后面的卡依次前移
    /// </summary>
    public void RemoveCard()
    {
        卡片栏 cardBar = UIManager.Instance.CardBar;
        if (isLocked || !cardBar.ChosenCards.Remove(this))
        {
            return;
        }
        Singleton<PlayerManager>.Instance.NewCards.Remove(charInfoItem.Id);
        transform.SetParent(slot, false);
        transform.localPosition = Vector3.zero;
        for (int i = 0; i < cardBar.ChosenCards.Count; i++)
        {
            cardBar.ChosenCards[i].transform.SetParent(cardBar.CardsGroup.transform.Find("Card" + i.ToString()), false);
            cardBar.ChosenCards[i].transform.localPosition = Vector3.zero;
        }
    }
}
