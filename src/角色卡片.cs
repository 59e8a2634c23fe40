/*
 * A card moves between its setup-panel slot and the card bar, and later spawns and places its
 * character. In team setup, a click moves the card into the first free CardN slot of the bar or
 * back again, keeping ChosenCards and PlayerManager.NewCards in step. In prepare or fight, a click
 * on a bar or belt card re-checks its state. If the card can be placed, it spawns the prefab,
 * which Update moves with the pointer. A left click on a valid cell places the character and a
 * right click cancels. UIManager.CurrCard holds the single card in hand, and cdTimer, counted down
 * in Update, drives both the state and the mask.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 角色卡片：队伍配置时点击选入卡片栏或放回；准备和战斗阶段点击卡片栏中就绪的卡片拿起角色，
/// 角色跟随指针，按下空闲的格子放置，消耗原石并进入冷却，右键放回
/// </summary>
public class 角色卡片 : MonoBehaviour, IPointerClickHandler
{
    public CharInfoItem charInfoItem;
    private CardState cardState;
    public CardState CardState
    {
        get { return cardState; }
        set
        {
            cardState = value;
            //直接设为可放置时（作弊键）冷却结束
            if (value == CardState.CanPlace)
            {
                cdTimer = 0;
            }
        }
    }
    //是否正拿着这张卡准备放置
    public bool WantPlace;
    public bool CanChoose = true;
    //关卡指定的卡，不能移出卡片栏
    public bool isLocked;
    //传送带上的卡：不耗原石、没有冷却，放置后用掉
    public bool onBelt;
    //队伍配置面板中的卡槽
    private Transform slot;
    //剩余冷却时间
    private float cdTimer;
    //拿起后跟随指针的角色
    private 角色基类 character;
    //冷却遮罩与剩余秒数
    private Image maskCD;
    private TextMeshProUGUI maskCDTime;

    private void Awake()
    {
        maskCD = transform.Find("Mask_CD").GetComponent<Image>();
        maskCDTime = transform.Find("Mask_CDTime").GetComponent<TextMeshProUGUI>();
    }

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
        // Bar slots are named Card0, Card1 and so on, indexed by the current count: with 3 cards
        // chosen this one goes to Card3. If no such child exists the bar is full and nothing
        // changes.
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
        // Remove gives false for a card that is not in the bar, so locked and unchosen cards both
        // stop here.
        if (isLocked || !cardBar.ChosenCards.Remove(this))
        {
            return;
        }
        Singleton<PlayerManager>.Instance.NewCards.Remove(charInfoItem.Id);
        transform.SetParent(slot, false);
        transform.localPosition = Vector3.zero;
        // Re-seats every remaining card by its new index. Removing the card in Card1 of three
        // moves the old Card2 into Card1.
        for (int i = 0; i < cardBar.ChosenCards.Count; i++)
        {
            cardBar.ChosenCards[i].transform.SetParent(cardBar.CardsGroup.transform.Find("Card" + i.ToString()), false);
            cardBar.ChosenCards[i].transform.localPosition = Vector3.zero;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        //不在关卡中（如图鉴里的卡片）
        if (UIManager.Instance == null)
        {
            return;
        }
        LevelState state = Singleton<LevelManager>.Instance.CurrLVState;
        // Belt cards count as being in the bar without being in ChosenCards.
        bool inBar = onBelt || UIManager.Instance.CardBar.ChosenCards.Contains(this);
        if (state == LevelState.TeamConf)
        {
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.点击卡片);
            UIManager.Instance.TeamConfPanel.UpdateShowPanel(transform.Find("图片").GetComponent<Image>().sprite, charInfoItem);
            if (inBar)
            {
                RemoveCard();
            }
            else
            {
                AddCard();
            }
        }
        else if ((state == LevelState.Prepare || state == LevelState.Fight) && inBar)
        {
            // A second click on the card in hand puts the character back.
            if (WantPlace)
            {
                Cancel();
            }
            else if (UpdateState() == CardState.CanPlace)
            {
                TakeUp();
            }
        }
    }

    /// <summary>
    /// 拿起角色：成为当前卡片，角色跟随指针，点亮可叠放的角色
    /// </summary>
    private void TakeUp()
    {
        // Only one card can be held, so the previous holder is cancelled first, which destroys its
        // character.
        if (UIManager.Instance.CurrCard != null)
        {
            UIManager.Instance.CurrCard.Cancel();
        }
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.点击卡片);
        // The prefab is found by name. The instance is renamed to charInfoItem.Name so that
        // CanPlaceOn can compare cell occupants by name.
        GameObject prefab = Singleton<GameManager>.Instance.GameConf.Character.Find(p => p.name == charInfoItem.Name);
        character = Instantiate(prefab).GetComponent<角色基类>();
        character.name = charInfoItem.Name;
        character.InitForCreate(false, PointerPos());
        UIManager.Instance.CurrCard = this;
        WantPlace = true;
        角色管理器.Instance.OnClickCard?.Invoke();
    }

    /// <summary>
    /// 放回手上的角色
    /// </summary>
    public void Cancel()
    {
        UIManager.Instance.CurrCard = null;
        DropCharacter();
    }

    private void DropCharacter()
    {
        WantPlace = false;
        if (character != null)
        {
            Destroy(character.gameObject);
            character = null;
            角色管理器.Instance.OnCancelCard?.Invoke();
        }
    }

    private void Update()
    {
        // Cards outside the bar neither count down their cooldown nor follow the pointer.
        if (UIManager.Instance == null || !(onBelt || UIManager.Instance.CardBar.ChosenCards.Contains(this)))
        {
            return;
        }
        if (cdTimer > 0)
        {
            // In no-CD mode any cooldown still running is dropped at once.
            cdTimer = UIManager.Instance.noCDMode ? 0 : cdTimer - Time.deltaTime;
        }
        UpdateState();
        // The mask shows the share of cooldown left, so 3 s left of a 12 s Buff-adjusted cooldown
        // fills 0.25. It is full when the card is unaffordable and empty when it can be placed.
        maskCD.fillAmount = cardState == CardState.CD ? cdTimer / Buff管理器.Instance.CD(charInfoItem.CD) : cardState == CardState.NotEnoughPrimogem ? 1 : 0;
        // Rounds up to whole seconds, so 2.1 s left shows as 3.
        maskCDTime.text = cardState == CardState.CD ? System.Math.Ceiling(cdTimer).ToString() : "";

        //被其它卡片替下（UIManager.CurrCard）
        if (!WantPlace)
        {
            if (character != null)
            {
                DropCharacter();
            }
            return;
        }
        Vector3 pos = PointerPos();
        character.transform.position = pos;
        // If both buttons go down in the same frame, the right click wins.
        if (Input.GetMouseButtonDown(1))
        {
            Cancel();
        }
        else if (Input.GetMouseButtonDown(0))
        {
            网格 grid = 网格管理器.Instance.GetGridByWorldPos(pos);
            // A click on a cell that fails the checks keeps the character in hand.
            if (CanPlaceOn(grid, pos))
            {
                Place(grid);
            }
        }
    }

    /// <summary>
    /// 按冷却和现有原石得出卡片状态（点击时也重新判断，不用上一帧的结果）
    /// </summary>
    private CardState UpdateState()
    {
        if (cdTimer > 0)
        {
            cardState = CardState.CD;
        }
        else if (!onBelt && Singleton<PlayerManager>.Instance.PrimogemNum < Buff管理器.Instance.Cost(charInfoItem.Primogem))
        {
            cardState = CardState.NotEnoughPrimogem;
        }
        else
        {
            cardState = CardState.CanPlace;
        }
        return cardState;
    }

    /// <summary>
    /// 指针在格子内，格子不是空中格子且可放置；强化卡只能放在对应的基础角色上，绷带卡放在同名角色上，
    /// 其余的卡只能放在没有角色和旅行者的格子上
    /// </summary>
    private bool CanPlaceOn(网格 grid, Vector3 pos)
    {
        if (grid == null || grid.Type == GridType.Air || !grid.canPlace)
        {
            return false;
        }
        // The pointer must lie within half a cell of the cell centre on each axis; with a width of
        // 1, x may be at most 0.5 off.
        if (Mathf.Abs(pos.x - grid.Position.x) > 网格管理器.Instance.GridWidth / 2 || Mathf.Abs(pos.y - grid.Position.y) > 网格管理器.Instance.GridHeight / 2)
        {
            return false;
        }
        PlayerManager player = Singleton<PlayerManager>.Instance;
        // Only the last, topmost character in the cell is compared.
        string top = grid.currCharacter.Count > 0 ? grid.currCharacter[grid.currCharacter.Count - 1].name : null;
        foreach (var pair in player.BasicAndStrengthenCard)
        {
            // A strengthened card is placeable only when its pair's basic character is on top.
            if (pair.Value == charInfoItem.Name)
            {
                return top == pair.Key;
            }
        }
        if (top != null)
        {
            // An occupied cell takes only the same character again, and only if it is a bandage
            // card.
            return top == charInfoItem.Name && player.BandageCard.Contains(top);
        }
        return grid.CurrTraveller == null;
    }

    /// <summary>
    /// 放置：替下格子上原有的角色（强化卡、绷带卡），消耗原石，进入冷却
    /// </summary>
    private void Place(网格 grid)
    {
        // The loop runs over a copy, so it is unaffected if Dead changes grid.currCharacter.
        foreach (角色基类 old in grid.currCharacter.ToArray())
        {
            old.Dead(false);
        }
        if (!onBelt)
        {
            Singleton<PlayerManager>.Instance.PrimogemNum -= Buff管理器.Instance.Cost(charInfoItem.Primogem);
        }
        // The character is detached before OnCancelCard and InitForPlace. Otherwise a later Cancel
        // or DropCharacter would destroy the placed character.
        角色基类 placed = character;
        character = null;
        UIManager.Instance.CurrCard = null;
        角色管理器.Instance.OnCancelCard?.Invoke();
        placed.InitForPlace(grid, charInfoItem);
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.角色放置);
        if (onBelt)
        {
            // Belt cards are used up. Other cards enter the Buff-adjusted cooldown unless no-CD
            // mode is on.
            Destroy(gameObject);
        }
        else if (!UIManager.Instance.noCDMode)
        {
            cdTimer = Buff管理器.Instance.CD(charInfoItem.CD);
            cardState = CardState.CD;
        }
    }

    private static Vector3 PointerPos()
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // z is set to 0 so the character sits on the game plane and not at the camera's depth.
        return new Vector3(pos.x, pos.y, 0);
    }
}
