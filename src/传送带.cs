/*
 * A timer runs only in the Prepare and Fight states. Each time it passes interval, one weighted
 * random card is added, but only while the belt has fewer than maxCards children. DrawCard picks
 * an entry from this level's weighted list and maps its card name to a CharInfoItem. AddCard
 * instantiates the matching prefab as a child and marks it as on the belt. CreateCards adds cards
 * on request, half a second apart, apart from the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 传送带模式的卡牌来源：代替卡片栏显示，准备与战斗阶段每隔一段时间按本关的权重（ModeManager.conveyerBeltLevelInfo）
/// 送来一张角色卡片。传送带上的卡片像卡片栏中的卡片一样拿起放置，不耗原石、没有冷却，放置后用掉
/// </summary>
public class 传送带 : MonoBehaviour
{
    //送卡间隔
    public float interval = 6f;
    //传送带上最多放几张卡
    public int maxCards = 8;
    private float timer;

    private void Awake()
    {
        //准备阶段才显示，显示时就送来第一张
        timer = interval;
    }

    public void Show(bool isShow)
    {
        gameObject.SetActive(isShow);
    }

    private void Update()
    {
        LevelState state = Singleton<LevelManager>.Instance.CurrLVState;
        if (state != LevelState.Prepare && state != LevelState.Fight)
        {
            //准备阶段一开始就送来第一张
            timer = interval;
            return;
        }
        timer += Time.deltaTime;
        if (timer >= interval)
        {
            // Subtracting instead of zeroing keeps the leftover time, so uneven frame lengths do
            // not shift the rhythm. When the belt is full, the interval is still used up and no
            // card is added.
            timer -= interval;
            if (transform.childCount < maxCards)
            {
                AddCard(DrawCard());
            }
        }
    }

    /// <summary>
    /// 按本关各卡的权重抽一张卡
    /// </summary>
    public CharInfoItem DrawCard()
    {
        string level = Singleton<LevelManager>.Instance.currLevelName;
        List<ConveyerBeltItem> items = Singleton<ModeManager>.Instance.conveyerBeltLevelInfo.Find(p => p.levelName == level).conveyerBeltInfo;
        float total = 0;
        foreach (ConveyerBeltItem item in items)
        {
            total += item.weight;
        }
        // Example: weights 1 and 3 give a total of 4. An r of 2.5 becomes 1.5 after the first item
        // and -1.5 after the second, so the second item is chosen.
        float r = Random.Range(0f, total);
        // The float Random.Range can return total itself, and then no remainder goes negative, so
        // the last item is the fallback.
        ConveyerBeltItem chosen = items[items.Count - 1];
        foreach (ConveyerBeltItem item in items)
        {
            r -= item.weight;
            if (r < 0)
            {
                chosen = item;
                break;
            }
        }
        return Singleton<GameManager>.Instance.CharInfo.CharInfoList.Find(p => p.Name == chosen.cardName);
    }

    /// <summary>
    /// 在传送带上生成num张id号角色的卡牌（不受张数上限限制）
    /// </summary>
    public IEnumerator CreateCards(int num, int id)
    {
        CharInfoItem item = Singleton<GameManager>.Instance.CharInfo.CharInfoList.Find(p => p.Id == id);
        for (int i = 0; i < num; i++)
        {
            AddCard(item);
            yield return new WaitForSeconds(0.5f);
        }
    }

    private void AddCard(CharInfoItem item)
    {
        // Id is used as an index into GameConf.CharCard, so card Ids must match positions in that
        // list.
        角色卡片 card = Instantiate(Singleton<GameManager>.Instance.GameConf.CharCard[item.Id], transform).GetComponent<角色卡片>();
        card.charInfoItem = item;
        card.onBelt = true;
    }
}
