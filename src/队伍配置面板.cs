/*
 * Runs the team setup panel. Start builds one empty slot per entry in CharInfoList, named "Card"
 * plus its index. UpdateCards puts real cards in the slots of owned or level-allowed characters,
 * and shows only the element and weapon options found in the bag. Show resets the detail area and
 * slides the panel on or off screen in a coroutine, with isMoving set during the move. The Set and
 * Choose methods write the traveller's element and weapon to PlayerManager and open or close their
 * pop-up panels. ChooseLastCards and ChooseCardsByLevel move cards into the card bar.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class 队伍配置面板 : MonoBehaviour
{
    public GameObject Group;

    public GameObject ShowPanel;
    public GameObject image;
    public GameObject ChooseElementButton;
    public GameObject ChooseElementPanel;
    public GameObject ChooseElementGroup;
    public GameObject ChooseWeaponButton;
    public GameObject ChooseWeaponPanel;
    public GameObject ChooseWeaponGroup;
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Introduction;
    public TextMeshProUGUI CD;
    public TextMeshProUGUI 原石;
    public TextMeshProUGUI Hp;
    public TextMeshProUGUI 命之座;
    public Sprite 牌背;

    /// <summary>
    /// True only while DoShow is moving the panel.
    /// </summary>
    public bool isMoving = false;

    void Start()
    {
        int Num = Singleton<GameManager>.Instance.CharInfo.CharInfoList.Count;
        for (int i = 0; i < Num; i++)
        {
            var card = Instantiate(Singleton<GameManager>.Instance.GameConf.空白卡片);
            card.transform.SetParent(Group.transform, false);
            // These names are the lookup keys: UpdateCards, ChooseLastCards and ChooseCardsByLevel
            // all Find "Card" plus a character id, so an id must equal its index here to find a
            // slot.
            card.name = "Card" + i.ToString();
        }

    }

    public void Show(bool isShow)
    {
        image.GetComponent<Image>().sprite = 牌背;
        Name.text = null;
        Introduction.text = "点击卡片查看详细信息";
        CD.text = null;
        原石.text = null;
        Hp.text = null;
        Debug.Log(Singleton<BagManager>.Instance.currConstellation);
        Debug.Log(Singleton<BagManager>.Instance.currConstellation);
        if (Singleton<BagManager>.Instance.currConstellation.TryGetValue("四方之风的记忆", out int layer))
        {
            命之座.text = $"当前命之座：{layer}层";
        }
        else
        {
            命之座.text = "";
        }
        // Each picker button appears only when the bag holds more than one option.
        ChooseElementButton.SetActive(Singleton<BagManager>.Instance.currTravller.Count > 1);
        ChooseWeaponButton.SetActive(Singleton<BagManager>.Instance.currWeapon.Count > 1);
        StartCoroutine(DoShow(isShow));
    }

    IEnumerator DoShow(bool isShow)
    {
        isMoving = true;
        var canvasRect = GetComponentInParent<Canvas>().GetComponent<RectTransform>();

        Vector3 targetPos;
        if (isShow)
        {
            // The y target is half the canvas height minus half the panel height; with a 1080
            // canvas and a 600 panel that is 540 - 300 = 240 when shown, and -540 - 300 = -840
            // when hidden.
            targetPos = new Vector3(4, canvasRect.rect.height / 2 - GetComponent<RectTransform>().rect.height / 2);
        }
        else
        {
            targetPos = new Vector3(4, -canvasRect.rect.height / 2 - GetComponent<RectTransform>().rect.height / 2);
        }
        float duration = 1;
        // In test mode the duration is 0, so the loop is skipped and the panel jumps straight to
        // its target.
        if (Singleton<GameManager>.Instance.test)
        {
            duration = 0;
        }
        float elapsedTime = 0;
        while (elapsedTime < duration)
        {
            // While timeScale is 0, unscaled time is used so the slide still advances.
            float deltaTime = Time.timeScale > 0 ? Time.deltaTime : Time.unscaledDeltaTime;
            float lerpRatio = Mathf.Clamp01(elapsedTime / duration);
            // Each frame moves from the current position by a growing ratio (at 0.5 it covers half
            // the remaining gap), giving an eased motion; the assignment after the loop lands it
            // exactly on target.
            transform.localPosition = Vector3.Lerp(transform.localPosition, targetPos, lerpRatio);
            elapsedTime += deltaTime;
            yield return null;
        }
        transform.localPosition = targetPos;
        isMoving = false;
    }

    void SetShowPanelSize()
    {

        RectTransform panelRectTransform = GetComponent<RectTransform>();

        RectTransform showPanelRectTransform = ShowPanel.GetComponent<RectTransform>();
        // The panel's own y cancels out, so deltaY equals the ShowPanel's anchoredPosition.y plus
        // its scaled height.
        float deltaY = panelRectTransform.anchoredPosition.y + (showPanelRectTransform.anchoredPosition.y - panelRectTransform.anchoredPosition.y) + showPanelRectTransform.rect.height * showPanelRectTransform.localScale.y;
        var height = Screen.height;
        var currScale = panelRectTransform.localScale.y;
        // With a screen height of 1080, currScale 1, deltaY 300 and a ShowPanel height of 400, the
        // new y scale is (1080 - 300) / 400 = 1.95.
        var scale = (height / currScale - deltaY) / showPanelRectTransform.rect.height;
        showPanelRectTransform.localScale = new Vector3(showPanelRectTransform.localScale.x, scale, showPanelRectTransform.localScale.z);
    }

    public void UpdateCards()
    {
        foreach (var item in Singleton<GameManager>.Instance.CharInfo.CharInfoList)
        {

            // A character gets a card if it is in the bag, or if the mode contains "因敌制宜" and the
            // limitation list for this level names it.
            if (Singleton<BagManager>.Instance.currCharacter.Contains(item.Name) || (Singleton<PlayerManager>.Instance.mode.Contains("因敌制宜") && Singleton<ModeManager>.Instance.LimitationInfo.TryGetValue(Singleton<LevelManager>.Instance.levelInfoItem.Name, out var list) && list.Contains(item.Name)))
            {
                Transform Gridtransform = Group.transform.Find("Card" + item.Id.ToString());
                // CharCard is indexed by the same item.Id that picks the slot.
                角色卡片 card = Instantiate(Singleton<GameManager>.Instance.GameConf.CharCard[item.Id]).GetComponent<角色卡片>();
                card.charInfoItem = item;
                card.transform.SetParent(Gridtransform, false);
                card.transform.localPosition = Vector2.zero;
                card.AlignCard(Gridtransform);
            }
        }

        List<string> ElementList = new List<string>() {  "风", "岩", "雷", "草", "水", "火", "冰" };
        foreach (var item in ElementList)
        {
            // Every element in this list needs a child of that name under ChooseElementGroup,
            // since Find returning null would throw on .gameObject.
            ChooseElementGroup.transform.Find(item).gameObject.SetActive(Singleton<BagManager>.Instance.currTravller.Contains(item));
        }

        if (ElementList.Contains(Singleton<PlayerManager>.Instance.TravllerElement))
        {
            ChooseElementButton.GetComponentInChildren<TextMeshProUGUI>().text = "当前：" + Singleton<PlayerManager>.Instance.TravllerElement;
        }
        else
        {
            ChooseElementButton.GetComponentInChildren<TextMeshProUGUI>().text = "选择元素";
        }

        foreach (Transform item in ChooseWeaponGroup.transform)
        {
            // Weapon buttons are matched to the bag by their GameObject names.
            item.gameObject.SetActive(Singleton<BagManager>.Instance.currWeapon.Contains(item.name));
        }

        ChooseWeaponButton.GetComponentInChildren<TextMeshProUGUI>().text = Singleton<PlayerManager>.Instance.TravllerWeapon;
    }

    public void UpdateShowPanel(Sprite sp, CharInfoItem charInfoItem)
    {
        image.GetComponent<Image>().sprite = sp;
        Name.text = charInfoItem.Name;
        Introduction.text = charInfoItem.Introduction;
        CD.text = "冷却时间：" + charInfoItem.CD.ToString() + "秒";
        原石.text = "消耗原石：" + charInfoItem.Primogem.ToString();
        Hp.text = "最大生命值：" + charInfoItem.MaxHp.ToString();
    }

    public void SetElement(string element)
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.选择元素, 1f);
        Singleton<PlayerManager>.Instance.TravllerElement = element;
        ChooseElementButton.GetComponentInChildren<TextMeshProUGUI>().text = "当前：" + element;
        ChooseElementPanel.SetActive(false);
    }

    public void SetWeapon(string weapon)
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.装备武器, 1f);
        Singleton<PlayerManager>.Instance.TravllerWeapon = weapon;
        ChooseWeaponButton.GetComponentInChildren<TextMeshProUGUI>().text = Singleton<PlayerManager>.Instance.TravllerWeapon;
        // After the new name is stored, this finds the GameObject named "荧" and calls SetWeapon on
        // its 旅行者 component.
        GameObject.Find("荧").GetComponent<旅行者>().SetWeapon();
        ChooseWeaponPanel.SetActive(false);
    }

    public void ChooseElement(bool show)
    {
        ChooseElementPanel.SetActive(show);

        if (show)
        {
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.弹窗弹出, 1f);
        }
        else
        {
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.弹窗收回, 1f);
        }
    }

    public void ChooseWeapon(bool show)
    {
        ChooseWeaponPanel.SetActive(show);

        if (show)
        {
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.弹窗弹出, 1f);
        }
        else
        {
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.弹窗收回, 1f);
        }
    }

    public void ChooseLastCards()
    {
        if (Singleton<PlayerManager>.Instance.LastCards.Count == 0)
        {
            StartCoroutine(UIManager.Instance.ShowTips("上一轮选卡为空", 2, -100));
            return;
        }
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.点击卡片, 1f);

        // Each of the ten passes inspects only slot Card0 and removes whatever card sits there at
        // that moment.
        for (int i = 0; i < 10; i++)
        {
            Transform firstSlot = UIManager.Instance.CardBar.CardsGroup.transform.Find("Card" + 0.ToString());
            if (firstSlot.childCount > 0)
            {
                firstSlot.GetChild(0).GetComponent<角色卡片>().RemoveCard();
            }
        }

        // LastCards holds character ids; each one's card is taken from its slot in this panel and
        // added.
        foreach (var item in Singleton<PlayerManager>.Instance.LastCards)
        {
            角色卡片 角色卡片 = Group.transform.Find("Card" + item.ToString()).transform.GetChild(0).GetComponent<角色卡片>();
            角色卡片.AddCard();
        }
    }

    public void ChooseCardsByLevel(List<int> cards)
    {
        foreach (var item in cards)
        {
            角色卡片 角色卡片 = Group.transform.Find("Card" + item.ToString()).transform.GetChild(0).GetComponent<角色卡片>();
            // CanChoose is opened only for the AddCard call and closed right after, then isLocked
            // is set on the card.
            角色卡片.CanChoose = true;
            角色卡片.AddCard();
            角色卡片.CanChoose = false;
            角色卡片.isLocked = true;
        }
    }
}
