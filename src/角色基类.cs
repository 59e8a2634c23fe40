/*
 * Base MonoBehaviour for battlefield characters: it places a character in two stages, takes damage
 * and healing, and cleans up on death. InitForCreate makes a translucent or UI-layer preview, and
 * InitForPlace registers the character and builds its stats from CharInfoItem, the traveller
 * component and global buff names. Hurt drains shields first, passes what is left to the OnHurt
 * hook, then changes health through the Hp setter. The setter applies threshold-based attack
 * bonuses and calls Dead when health reaches zero. Timed effects such as buffs, shields, freezing,
 * daze and bonuses run as coroutines, and Dead stops all of them before the fade-out and destroy.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using System;
using UnityEngine.Events;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using QFramework;
using DG.Tweening;
using UnityEngine.UI;

// Mono层角色类
// 类中的Hurt():受伤 和 受到DOT Hurt() 方法，实现了角色受伤的有关逻辑
public abstract class 角色基类 : MonoBehaviour
{
    protected Animator animator; // 动画
    protected GameObject Shadow; // 角色下方的 阴影 对象
    /// <summary>
    /// Renderer of the child named "shadow"; InitForAll requires that child, because Find returning
    /// null fails on `.gameObject`.
    /// </summary>
    protected SpriteRenderer shadow; // 角色下方的 阴影 对象    

    public 网格 CurrGrid; // 当前的网格对象
    protected SortingGroup sortingGroup;
    /// <summary>
    /// Filled by InitForAll with the direct children of the sorting group that carry a
    /// SpriteRenderer, or with the root's own renderer when there is no sorting group; every tint
    /// and flash effect loops over this list.
    /// </summary>
    protected List<SpriteRenderer> sps;


    public int MaxHp; // 最大生命值
    /// <summary>
    /// Effective cap after placement buffs; the Hp setter, Treat and the health bar all use this,
    /// not MaxHp.
    /// </summary>
    public int actMaxHp; // 实际最大生命值
    public int QEnergy; // 大招所需能量值 
    protected float hp; // 生命值
    public float Hp
    {
        get { return hp; }
        protected set
        {
            // Bonuses change only when health crosses a threshold, so repeated hits on the same
            // side never stack them. With actMaxHp 1000 and 背水一战, going from 500 to 350 crosses
            // 400 and adds 0.6, and healing back to 450 removes it.
            if (Buff管理器.Instance.buffList.Contains("战意汹涌"))
            {
                if (hp < actMaxHp && value >= actMaxHp)
                {
                    atkBonus += 0.3f;
                }
                if (hp >= actMaxHp && value < actMaxHp)
                {
                    atkBonus -= 0.3f;
                }
            }
            if (Buff管理器.Instance.buffList.Contains("背水一战"))
            {
                if (hp > actMaxHp * 0.4f && value <= actMaxHp * 0.4f)
                {
                    atkBonus += 0.6f;
                }
                if (hp <= actMaxHp * 0.4f && value > actMaxHp * 0.4f)
                {
                    atkBonus -= 0.6f;
                }
            }

            hp = value;
            // The subclass hook runs with the new value already stored and before the health bar
            // refresh or the death check.
            HpUpdateEvent();
            if (Hp > 0)
            {
                if (HealthBar != null && HealthBar.gameObject.activeInHierarchy == true)
                {
                    HealthBar.UpdateBar(hp, actMaxHp, shields, 2000);
                }
            }
            else
            {
                // Any value at or below zero ends the character; Dead writes the backing field
                // directly, so it does not come back through this setter.
                Dead(true);
            }
        }
    }
    public bool dazed = false; // 是否已经眩晕
    public bool isFrozen = false; // 是否已经冰冻
    public bool isHiding = false; // 是否已经隐藏
    

    public List<Element> ElementOnBody = new List<Element>(); // 角色身上当前的元素类型

    protected 血条 HealthBar; // 角色头上的血条
    public bool HaveHealthBar = true; // 角色是否需要血条
    public GameObject ElementLogoColumn; // 角色头上显示的元素图标
    public bool HaveElementLogoColumn = true; // 角色是否需要元素图标


    public bool isFlying = false; // 是否在飞行

    /// <summary>
    /// AddElement resets this to 0 and sets it to 3 whenever a reaction consumes an element.
    /// </summary>
    public int ElementTimer = 0; // 元素反应时间记录计时器

    public Dictionary<Element, float> ElementDamageBonus = new Dictionary<Element, float>() // 各类元素伤害的乘区
    {
            {Element.物理,1f},{Element.火,1f},{Element.冰,1f},{Element.岩,1f},
            {Element.水,1f},{Element.草,1f},{Element.雷,1f},{Element.风,1f},
    };

    public float atkBonus = 1f; // 攻击力倍率加成
    public float critRate = 0.05f; // 暴击率
    public float critDamage = 1.5f; // 暴击伤害

    public Dictionary<string, float> buffs = new Dictionary<string, float>();
    public Dictionary<string, float> shields = new Dictionary<string, float>();

    /// <summary>
    /// DoT伤害 直接扣除生命值
    /// </summary>
    /// <param name="value">伤害数值</param> 
    public void HpRelease(float value)
    {
        // Goes straight through the setter, so it skips shields, the isQing guard, OnHurt, damage
        // numbers and the hurt flash, unlike Hurt.
        Hp -= value;
    }
    protected virtual void HpUpdateEvent()
    {

    }

    /// <summary>
    /// Preview setup: the collider is turned off so the preview cannot be clicked. An in-grid
    /// preview is a 0.6-alpha ghost, and an off-grid one is moved to the UI sorting layer so it
    /// draws above the field.
    /// </summary>
    public void InitForCreate(bool inGrid, Vector3 pos) // 创建角色预制体并放置
    {
        GetComponent<Collider2D>().enabled = false;
        transform.position = pos;
        // Position is assigned before InitForAll, so its 蹦蹦炸弹 downward shift is applied exactly
        // once per call.
        InitForAll();
        shadow.color = new Color(0, 0, 0, 0f);

        if (inGrid == false && sortingGroup != null)
        {
            sortingGroup.sortingLayerName = "UI";
        }
        foreach (SpriteRenderer sp in sps)
        {
            if (inGrid == true)
            {
                sp.color = new Color(1, 1, 1, 0.6f);
            }
            else
            {
                sp.color = new Color(1, 1, 1, 1f);
                sp.sortingLayerName = "UI";
            }
            // Clears any flash left on the shared material property before the preview is shown.
            sp.material.SetFloat("_FlashAmount", 0);
        }
    }
    /// <summary>
    /// These three flags arbitrate the `_FlashAmount` highlight. Card (0.1) and menu (0.2)
    /// highlights suppress the hurt flash, and a highlight is only reset when none of the others is
    /// still active.
    /// </summary>
    protected bool isLightByCard = false; // 卡片出现状态
    protected bool isLightByRetreat = false; // 角色菜单状态
    protected bool isLightByHurt = false;
    /// <summary>
    /// Holds only the most recently started hurt-flash coroutine, so OnClickCard and LightByUI can
    /// stop it.
    /// </summary>
    protected Coroutine colorEF;
    public void InitForPlace(网格 grid, CharInfoItem charInfo = null) // 在战场上布放角色
    {
        bool isTraveller = TryGetComponent<旅行者>(out var traveler);

        // Registers the card-highlight callbacks here; Dead removes the same delegates.
        角色管理器.Instance.AddCharacter(this);
        角色管理器.Instance.AddOnClickCardActionLins(OnClickCard);
        角色管理器.Instance.AddOnCancelCardActionLins(OnCancelCard);
        transform.position = grid.Position;
        if (charInfo != null)
        {
            MaxHp = charInfo.MaxHp;
            QEnergy = charInfo.QEnergy;
        }
        else if (isTraveller == true)
        {
            MaxHp = traveler.maxHp;
        }
        // Cap derivation: MaxHp 1000 with 破釜沉舟 gives 600, and with "因为怕痛……" on a 手剑 weapon that
        // doubles to 1200.
        actMaxHp = MaxHp;

        if (Buff管理器.Instance.buffList.Contains("破釜沉舟"))
        {
            actMaxHp = (int)(MaxHp * 0.6f);
        }

        if (Buff管理器.Instance.buffList.Contains("因为怕痛……") && charInfo != null && charInfo.WeaponType.Contains("手剑"))
        {
            actMaxHp *= 2;
        }

        // Written to the field rather than through Hp, so placement does not trigger the threshold
        // bonuses or the death check.
        hp = actMaxHp; // 生命值刷新
        // Stats are reset to base values before the buff adjustments below add to them.
        atkBonus = 1f; // 攻击力倍率加成
        critRate = 0.05f; // 暴击率
        critDamage = 1.5f; // 暴击伤害
        buffs.Clear();
        shields.Clear();
        ElementDamageBonus = new Dictionary<Element, float>() // 各类元素伤害的乘区
        {
            {Element.物理,1f},{Element.火,1f},{Element.冰,1f},{Element.岩,1f},
            {Element.水,1f},{Element.草,1f},{Element.雷,1f},{Element.风,1f},
        };
        
        if (HaveHealthBar == true)
        {
            HealthBar = Instantiate(Singleton<GameManager>.Instance.GameConf.血条, UIManager.Instance.transform).GetComponent<血条>();
            HealthBar.Init(this.gameObject, Vector3.zero, null, false);
            HealthBar.UpdateBar(Hp, actMaxHp, shields, 2000);
        }
        if (HaveElementLogoColumn == true)
        {
            // Reads from HealthBar, so an element column is only available when HaveHealthBar
            // created one.
            ElementLogoColumn = HealthBar.elementLogoColumn;
        }
        // Runs again after the preview to refresh the renderer list, the shadow and the status
        // flags at the final position.
        InitForAll();
        GetComponent<Collider2D>().enabled = true;
        foreach (SpriteRenderer sp in sps)
        {
            sp.color = new Color(1, 1, 1, 1);
            if (sortingGroup == null)
            {
                sp.sortingLayerName = "Character";
                sp.sortingOrder = 0;
            }
        }
        // The traveller keeps its own sorting layer and is not added to the grid's character list.
        if (sortingGroup != null && isTraveller == false)
        {
            sortingGroup.sortingLayerName = "Character";
        }
        shadow.color = new Color(0, 0, 0, 0.5f);
        CurrGrid = grid;
        if (isTraveller == false)
        {
            CurrGrid.currCharacter.Add(this);
        }
        // The placement voice plays only if it is not already in LvVoices, except for 温迪, who is
        // checked every time; a missing clip is skipped silently.
        if(Singleton<AudioManager>.Instance.LvVoices.Contains(name+"放置") == false || name == "温迪" )
        {
            if (Resources.Load<AudioClip>("音频/角色语音/" + name + "放置") != null)
            {
                Singleton<AudioManager>.Instance.PlayVoice(Resources.Load<AudioClip>("音频/角色语音/" + name + "放置"), 0.7f);
            }
        }
        // The subclass hook runs before the buff adjustments below, so those adjustments can
        // override values it sets.
        OnInitForPlace();
        if (Buff管理器.Instance.buffList.Contains("锋芒毕露"))
        {
            // Runs through the Hp setter, so the threshold rules there apply to this 20% loss.
            atkBonus = 1.2f;
            Hp -= actMaxHp * 0.2f;
        }
        if (Buff管理器.Instance.buffList.Contains("破釜沉舟"))
        {
            // Assigned rather than added, so with both buffs the 1.2 from 锋芒毕露 is replaced by 1.4.
            atkBonus = 1.4f;
        }
        // 满血放置时的战意汹涌加成，受伤时由Hp扣回
        if (Buff管理器.Instance.buffList.Contains("战意汹涌") && hp >= actMaxHp)
        {
            atkBonus += 0.3f;
        }
        // The bonus depends on the placement column: x 6 adds 1.5, 7 adds 1, 8 adds 0.75 and 9
        // adds 0.5. Any other column subtracts 0.2.
        if(Buff管理器.Instance.buffList.Contains("近战弓兵") && charInfo != null && charInfo.WeaponType.Contains("弓箭"))
        {
            if(CurrGrid.Point.x == 6)
            {
                atkBonus += 1.5f;
            }
            else if (CurrGrid.Point.x == 7)
            {
                atkBonus += 1f;
            }
            else if (CurrGrid.Point.x == 8)
            {
                atkBonus += 0.75f;
            }
            else if (CurrGrid.Point.x == 9)
            {
                atkBonus += 0.5f;
            }
            else
            {
                atkBonus -= 0.2f;
            }
        }
        if (Buff管理器.Instance.buffList.Contains("新手保护期"))
        {
            // A non-stacking shield of 30% of actMaxHp that CancelShield removes after 10 seconds.
            SetShield("新手保护期",actMaxHp*0.3f,false,0,10);
        }
    }
    protected virtual void OnInitForPlace()
    {

    }

    void InitForAll() //在放置前后重置角色
    {
        // Prefers a SortingGroup found through the children and falls back to the root.
        sortingGroup = GetComponentInChildren<SortingGroup>();
        if (sortingGroup == null)
        {
            sortingGroup = GetComponent<SortingGroup>();
        }
        
        sps = new List<SpriteRenderer>();
        if (sortingGroup != null)
        {
            foreach (Transform tran in sortingGroup.transform)
            {
                if (tran.TryGetComponent<SpriteRenderer>(out var s) == true)
                {
                    sps.Add(s);
                }
            }
        }
        else
        {
            sps.Add(GetComponent<SpriteRenderer>());
        }
        animator = GetComponent<Animator>();
        // Requires a child named "shadow"; without it this line throws.
        Shadow = transform.Find("shadow").gameObject;
        shadow = Shadow.GetComponent<SpriteRenderer>();
        // Placement clears the crowd-control flags, so the preview's state does not carry over.
        isFrozen = false;
        isHiding = false;
        dazed = false;
        if(name == "蹦蹦炸弹")
        {
            transform.position += new Vector3(0, -0.25f, 0);
        }
    }
    protected void OnClickCard()
    {
        // Stops a running hurt flash and clears its flag, so the card highlight can take over the
        // material value.
        if (JudgmentCardLight())
        {
            if (colorEF != null)
            {
                StopCoroutine(colorEF);
            }
            isLightByCard = true;
            isLightByHurt = false;
            foreach (SpriteRenderer sp in sps)
            {
                sp.material.SetFloat("_FlashAmount", 0.1f);
            }
        }
    }
    protected void OnCancelCard()
    {
        if (isLightByCard && !isLightByRetreat && !isLightByHurt)
        {
            isLightByCard = false;
            // The traveller returns before its material is touched, so cancelling never changes
            // its flash value.
            if (TryGetComponent<旅行者>(out var _) == true) return;
            foreach (SpriteRenderer sp in sps)
            {
                sp.material.SetFloat("_FlashAmount", 0);
            }
        }
    }
    public void LightByUI(bool light)
    {
        if (light)
        {
            // The menu highlight at 0.2 is stronger than the card highlight and also interrupts a
            // hurt flash.
            isLightByRetreat = true;
            if (colorEF != null)
                StopCoroutine(colorEF);
            foreach (SpriteRenderer sp in sps)
            {
                sp.material.SetFloat("_FlashAmount", 0.2f);
            }
        }
        else
        {
            isLightByRetreat = false;
            if (!isLightByCard && !isLightByHurt)
            {
                if (TryGetComponent<旅行者>(out var _) == true) return;
                foreach (SpriteRenderer sp in sps)
                {
                    sp.material.SetFloat("_FlashAmount", 0);
                }
            }
        }
    }

    private bool JudgmentCardLight()
    {
        // BasicAndStrengthenCard maps this character's name to a card name, which must equal the
        // selected card's name. A bandage card matches when its name equals the character's own
        // name.
        if (Singleton<PlayerManager>.Instance.BasicAndStrengthenCard.TryGetValue(name, out var v)) // 角色卡或升级卡且名字类型对的上
        {
            if (UIManager.Instance.CurrCard.charInfoItem.Name == v) return true;
        }
        if (Singleton<PlayerManager>.Instance.BandageCard.Contains(name)) // 绷带卡且名字类型对的上
        {
            if (UIManager.Instance.CurrCard.charInfoItem.Name == name) return true;
        }
        return false;
    }
    /// <summary>
    /// Lerps the renderer from its current colour to targetColor over wantTime. If a callback is
    /// given, it runs and the colour returns in a fifth of the time: wantTime 1 means a 0.2 s
    /// return.
    /// </summary>
    protected IEnumerator ColorEF(SpriteRenderer sp, float wantTime, Color targetColor, UnityAction fun = null) // 受伤特效
    {
        Color initialColor = sp.color;
        float currTime = 0;
        while (currTime < wantTime)
        {
            yield return null;
            currTime += Time.deltaTime;
            float param = currTime / wantTime;
            sp.color = Color.Lerp(initialColor, targetColor, param);
        }

        if (fun != null)
        {
            fun();
            wantTime = wantTime / 5;
            currTime = wantTime;
            while (currTime > 0)
            {
                yield return null;
                currTime -= Time.deltaTime;
                float param = currTime / wantTime;
                sp.color = Color.Lerp(targetColor, initialColor, 1 - param);
            }
        }
    }

    protected IEnumerator LightByHurt(float hurtLength, SpriteRenderer sp) // 承伤闪烁特效
    {
        // Card and menu highlights take precedence, so no hurt flash starts while either is on.
        if (isLightByCard || isLightByRetreat)
        {
            yield break;
        }
        isLightByHurt = true;
        // The flash starts at hurtLength and drops by the frame time each frame: 0.2 fades to 0 in
        // about 0.2 s.
        while (hurtLength>0)
        {
            // Stops early if the renderer was destroyed while the flash was running.
            if (sp == null)
            {
                yield break;
            }
            sp.material.SetFloat("_FlashAmount", hurtLength);
            hurtLength -= Time.deltaTime;
            yield return null;
        }
        if (sp == null)
        {
            yield break;
        }
        sp.material.SetFloat("_FlashAmount", 0);
        isLightByHurt = false;
    }

    protected IEnumerator Light(int time) // 破盾闪烁特效
    {
        // Flashes the renderers one after another rather than together, each ramping
        // `_FlashAmount` as timer/2 for `time` seconds and then resetting it.
        foreach (SpriteRenderer sp in sps)
        {
            float timer = 0f;
            if (isLightByCard || isLightByRetreat)
            {
                break;
            }
            isLightByHurt = true;
            while (timer < time)
            {
                if (sp == null)
                {
                    yield break;
                }
                sp.material.SetFloat("_FlashAmount", timer / 2);
                timer += Time.deltaTime;
                yield return null;
            }
            if (sp == null)
            {
                break;
            }
            sp.material.SetFloat("_FlashAmount", 0f);
            isLightByHurt = false;
        }
    }
    protected float timer_E = 0;
    protected float counter_E = 0;
    /// <summary>
    /// Hurt returns immediately while this is true; ElementalBurst sets it and EndSKL_Q clears it 2
    /// s later.
    /// </summary>
    public bool isQing; // 是否处于大招中，期间不受伤害

    public void Hurt(float hurtValue, Element hurtElement = Element.物理, int elementAmount = 1, int poiseDamage = 1, string hurtType = "")
    {
        if (isQing == true) return;
        float value = hurtValue;
        float shieldDamage = 0f;
        // 先扣除护盾值
        while (value > 0 && shields.Count > 0)
        {
            var lastKey = shields.Last();
            string which = lastKey.Key;
            float shieldValue = lastKey.Value;

            // A shield strictly larger than the remaining damage survives with the difference; an
            // equal one is removed.
            if (shieldValue > value)
            {
                shields[which] -= value;
                shieldDamage += value;
                value = 0;
                break;
            }
            else
            {
                value -= shieldValue;
                shieldDamage += shieldValue;
                shields.Remove(which);
            }
        }
        if (shieldDamage > 0)
        {
            string damageType = hurtElement.ToString();
            // Damage whose type contains 超载 is labelled 超载 instead of by its element.
            if (hurtType.Contains("超载"))
            {
                damageType = "超载";
            }
            var number = Instantiate(Singleton<GameManager>.Instance.GameConf.伤害数字, transform.position, Quaternion.identity, UIManager.Instance.transform.Find("血条"));
            number.GetComponent<伤害数字>().ShowHurtNum((int)Math.Round(shieldDamage), damageType, isQing: false, isShield: true, isHealth: false);
        }
        // OnHurt is called even when shields absorbed everything, with value 0.
        value = OnHurt(value, poiseDamage);
        // Health drops by the rounded amount. Math.Round rounds halves to even, so 20.5 becomes
        // 20.
        Hp -= (int)Math.Round(value);
        if (value > 0)
        {
            string damageType = hurtElement.ToString();
            if (hurtType.Contains("超载"))
            {
                damageType = "超载";
            }
            var number = Instantiate(Singleton<GameManager>.Instance.GameConf.伤害数字, transform.position, Quaternion.identity, UIManager.Instance.transform.Find("血条"));
            number.GetComponent<伤害数字>().ShowHurtNum((int)Math.Round(value), damageType, isQing: false, isShield: false, isHealth: false);
        }
        if (Hp > 0)
        {
            元素反应管理器.Instance.ElementLogoUpdate(ElementLogoColumn, ElementOnBody);
            var renderers = new List<SpriteRenderer>();
            renderers.AddRange(sps);
            float hurtLength = 0.2f;
            // If an active child tagged Shield exists, only that renderer flashes, and it flashes
            // for 0.5 s instead of 0.2 s on the body.
            foreach (Transform t in transform)
            {
                if (t.CompareTag("Shield") && t.gameObject.activeSelf)
                {
                    renderers.Clear();
                    renderers.Add(t.GetComponent<SpriteRenderer>());
                    hurtLength = 0.5f;
                }
            }
            foreach (var renderer in renderers)
            {
                colorEF = StartCoroutine(LightByHurt(hurtLength, renderer));
            }
        }
    }

    public void Treat(float treatAmount) 
    {
        // Dead characters cannot be healed.
        if(hp <= 0) return;

        float amount = treatAmount;
        // Healing is clamped to missing health: with actMaxHp 1000, Hp 900 and a 300 treat, only
        // 100 is added.
        if(treatAmount > (actMaxHp - Hp))
        {
            amount = actMaxHp - Hp;
        }
        Hp += amount;
        if (amount > 0)
        {
            var number = Instantiate(Singleton<GameManager>.Instance.GameConf.伤害数字, transform.position, Quaternion.identity, UIManager.Instance.transform.Find("血条"));
            // The number shown is the requested treatAmount, negated, with the "治疗" type.
            number.GetComponent<伤害数字>().ShowHurtNum((int)(-treatAmount), "治疗", isQing: false, isShield: false, isHealth: false);
        }
    }
    public void AddElement(Element element) // 被滞留或附着元素
    {
        ElementTimer = 0;
        switch (element)
        {
            // Fire consumes water (蒸发) and ice or 冻结 (融化). Each reaction shows its text and sets
            // ElementTimer to 3.
            case Element.火:
                if (ElementOnBody.Contains(Element.水))
                {
                    ElementOnBody.Remove(Element.水);
                    元素反应文字管理器.Instance.ShowText("蒸发", transform.position);
                    ElementTimer = 3;
                }
                if (ElementOnBody.Contains(Element.冰) || ElementOnBody.Contains(Element.冻结))
                {
                    if (ElementOnBody.Contains(Element.冰))
                    {
                        ElementOnBody.Remove(Element.冰);
                    }
                    if (ElementOnBody.Contains(Element.冻结))
                    {
                        ElementOnBody.Remove(Element.冻结);
                    }
                    元素反应文字管理器.Instance.ShowText("融化", transform.position);
                    ElementTimer = 3;
                }
                break;
            case Element.水:
                if (ElementOnBody.Contains(Element.火))
                {
                    ElementOnBody.Remove(Element.火);
                    元素反应文字管理器.Instance.ShowText("蒸发", transform.position);
                    ElementTimer = 3;
                }
                break;
            case Element.冰:
                if (ElementOnBody.Contains(Element.火) || ElementOnBody.Contains(Element.燃烧))
                {
                    if (ElementOnBody.Contains(Element.火))
                    {
                        ElementOnBody.Remove(Element.火);
                    }
                    if (ElementOnBody.Contains(Element.燃烧))
                    {
                        ElementOnBody.Remove(Element.燃烧);
                    }
                    元素反应文字管理器.Instance.ShowText("融化", transform.position);
                    ElementTimer = 3;
                }
                break;
            case Element.风:
                // All present fire, water, electro and ice states are consumed, but GO keeps only
                // the last matching effect. With fire and ice both present, one ice swirl spawns.
                GameObject GO = null;
                if (ElementOnBody.Contains(Element.火) || ElementOnBody.Contains(Element.燃烧))
                {
                    if (ElementOnBody.Contains(Element.火))
                    {
                        ElementOnBody.Remove(Element.火);
                    }
                    if (ElementOnBody.Contains(Element.燃烧))
                    {
                        ElementOnBody.Remove(Element.燃烧);
                    }
                    GO = Singleton<GameManager>.Instance.GameConf.扩散火特效;
                }
                if (ElementOnBody.Contains(Element.水))
                {
                    if (ElementOnBody.Contains(Element.水))
                    {
                        ElementOnBody.Remove(Element.水);
                    }
                    GO = Singleton<GameManager>.Instance.GameConf.扩散水特效;
                }
                if (ElementOnBody.Contains(Element.雷))
                {
                    if (ElementOnBody.Contains(Element.雷))
                    {
                        ElementOnBody.Remove(Element.雷);
                    }
                    GO = Singleton<GameManager>.Instance.GameConf.扩散雷特效;
                }
                if (ElementOnBody.Contains(Element.冰) || ElementOnBody.Contains(Element.冻结))
                {
                    if (ElementOnBody.Contains(Element.冰))
                    {
                        ElementOnBody.Remove(Element.冰);
                    }
                    if (ElementOnBody.Contains(Element.冻结))
                    {
                        ElementOnBody.Remove(Element.冻结);
                    }
                    GO = Singleton<GameManager>.Instance.GameConf.扩散冰特效;
                }
                if (GO != null)
                {
                    // The swirl is spawned with 100 attack, 3 hurt lines and up to 10 targets, and
                    // is attributed to this character.
                    Instantiate(GO).GetComponent<扩散特效>().Init(transform.position, "character", this, null, atk: 100f, hurtlineNum: 3, maxAtn: 10, hurtType: "扩散");
                    元素反应文字管理器.Instance.ShowText("扩散", transform.position);
                }
                break;
        }

        // Called for every applied element, whether or not a reaction happened above, and then the
        // icon column is refreshed.
        元素反应管理器.Instance.ElementalReactions(element, 1, 0, null, this, obj: 1);
        元素反应管理器.Instance.ElementLogoUpdate(ElementLogoColumn, ElementOnBody);
    }
    public void StartElementBonusUp(Element element, float bonus, float time) // 角色元素伤害加成的改动
    {
        StartCoroutine(ElementBonusUp(element, bonus, time));
    }
    public IEnumerator ElementBonusUp(Element element, float bonus, float time)
    {
        // The key check matters only for elements outside the eight that placement initialises;
        // overlapping calls add up and each one reverts only its own bonus.
        if (ElementDamageBonus.ContainsKey(element))
        {
            ElementDamageBonus[element] += bonus;
        }
        yield return new WaitForSeconds(time);
        if (ElementDamageBonus.ContainsKey(element))
        {
            ElementDamageBonus[element] -= bonus;
        }
    }
    public void StartAtkBonusUp(float bonus, float time)
    {
        StartCoroutine(AtkBonusUp(bonus, time));
    }
    public IEnumerator AtkBonusUp(float bonus, float time)
    {
        // Additive and temporary; several calls overlap and each one subtracts only what it added.
        atkBonus += bonus;
        yield return new WaitForSeconds(time);
        atkBonus -= bonus;
    }

    public void ApplyBuff(string buff, float time) // 角色身上被施加了Buff，会维护buffs.ContainsKey(buff)，存续时间为time
    {
        // Reapplying only resets the remaining time. A 5 s buff reapplied with 2 s left runs 5 s
        // again, and no second countdown coroutine starts.
        if (buffs.ContainsKey(buff))
        {
            // 如果 buff 已经存在，只更新时间
            buffs[buff] = time;
            return;
        }
        buffs[buff] = time;
        StartCoroutine(ManageBuffLifetime(buff));
    }
    private IEnumerator ManageBuffLifetime(string buff)
    {
        // Counts down by the frame time and removes the key at or below zero, which ends the loop.
        while (buffs.ContainsKey(buff))
        {
            buffs[buff] -= Time.deltaTime;
            if (buffs[buff] <= 0)
            {
                buffs.Remove(buff);
            }
            yield return null;
        }
    }

    public IEnumerator Frozen()  // 被冻结
    {
        // Tints every renderer cyan and pauses the animator for a fixed 2 s before FrozenCancel.
        isFrozen = true;
        foreach (SpriteRenderer sp in sps)
        {
            sp.color = new Color(0f, 0.8f, 1f, 1f);
        }
        if (animator != null)
        {
            animator.speed = 0;
        }
        yield return new WaitForSeconds(2f);
        FrozenCancel();
    }

    public void FrozenCancel() // 结束冻结
    {
        isFrozen = false;
        foreach (SpriteRenderer sp in sps)
        {
            // Colour is restored only while the character is alive, so a dying character keeps its
            // fade colour.
            if (Hp > 0)
            {
                sp.color = Color.white;
            }
        }
        if (ElementOnBody.Contains(Element.冻结))
        {
            ElementOnBody.Remove(Element.冻结);
        }
        元素反应管理器.Instance.ElementLogoUpdate(ElementLogoColumn, ElementOnBody);
    }

    public IEnumerator Electro_Charged(int Electro_ChargedHurtValue) // 消去雷水抵消buff 角色被感电的线程
    {
        // Three ticks at 1 s intervals. Each tick hurts only while both 雷 and 水 remain and the
        // character is alive, with element amount 0 and poise damage 5.
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(1);
            if (ElementOnBody.Contains(Element.雷) && ElementOnBody.Contains(Element.水) && Hp > 0)
            {
                Hurt(Electro_ChargedHurtValue, Element.雷, 0, 5, "感电");
            }
        }
        // Both elements are removed after the third tick, even if no tick did damage.
        if (ElementOnBody.Contains(Element.雷))
        {
            ElementOnBody.Remove(Element.雷);
        }
        if (ElementOnBody.Contains(Element.水))
        {
            ElementOnBody.Remove(Element.水);
        }
        元素反应管理器.Instance.ElementLogoUpdate(ElementLogoColumn, ElementOnBody);
    }

    public void Dazed(float time) // 被眩晕后 角色会原地不动不能行动
    {
        // Re-dazing while already dazed is ignored, so the duration is not extended.
        if (dazed == true) return;
        dazed = true;
        光效 dazedEF = Singleton<ObjectPoolManager>.Instance.GetObject("眩晕特效", Singleton<GameManager>.Instance.GameConf.眩晕特效).GetComponent<光效>();
        // Positions the pooled effect above the health bar, so this needs HealthBar; parenting it
        // makes it follow the character.
        dazedEF.Init(HealthBar.transform.position + new Vector3(0, 0.2f), "character", this, null, atk: 0,maxAtn:999,hurtType:"usual");
        dazedEF.transform.SetParent(transform);
        StartCoroutine(RecoverFromDazed(dazedEF, time));
    }
    IEnumerator RecoverFromDazed(光效 ef, float time)
    {
        yield return new WaitForSeconds(time);
        if (ef != null)
        {
            ef.Destroy();
        }
        dazed = false;
    }
    /// <summary>
    /// HP为0后死亡 会触发Dead()方法
    /// </summary>
    /// <param name="isUsual">是否为普通死亡 会出现死亡渐变特效</param>
    public void Dead(bool isUsual = false)
    {
        // Unregistered and made unclickable first, so no further targeting or card highlights
        // reach this character during the fade.
        角色管理器.Instance.RemoveCharacter(this);
        GetComponent<Collider2D>().enabled = false;
        // Written to the field to avoid re-entering the Hp setter, which would call Dead again.
        hp = 0;

        // Stops buff, shield, freeze, daze and bonus timers, and CancelInvoke stops pending
        // EndSKL_Q and ExitFly. DoDead starts afterwards, so it is not cancelled.
        StopAllCoroutines();
        CancelInvoke();
        StartCoroutine(DoDead(isUsual));
        角色管理器.Instance.RemoveOnClickCardActionLins(OnClickCard);
        角色管理器.Instance.RemoveOnCancelCardActionLins(OnCancelCard);
        if (HealthBar != null)
        {
            Destroy(HealthBar.gameObject);
        }
    }
    private IEnumerator DoDead(bool isUsual)
    {
        if (isUsual)
        {
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.角色死亡);
            // About ten steps from alpha 1 down toward 0, each step waiting at least 0.01 s and
            // tinting black.
            for (float i = 1; i > 0; i -= 0.1f)
            {
                foreach (SpriteRenderer sp in sps)
                {
                    if (sp != null)
                        sp.color = new Color(0, 0, 0, i);
                }
                yield return new WaitForSeconds(0.01f);
            }
            // Only normal deaths run OnUsualDead; every death path reaches OnDead.
            OnUsualDead();
        }
        foreach (SpriteRenderer sp in sps)
        {
            // Renderers are reset to white with no flash before OnDead runs.
            if (sp != null)
            {
                sp.material.SetFloat("_FlashAmount", 0);
                sp.color = new Color(1, 1, 1, 1);
            }
        }
        OnDead();
        // Removes this character from its grid cell before the object is destroyed.
        if (CurrGrid != null)
        {
            if (CurrGrid.currCharacter.Contains(this))
            {
                CurrGrid.currCharacter.Remove(this);
            }
            CurrGrid = null;
        }
        ElementOnBody.Clear();
        Destroy(gameObject);
    }

    public void ElementalBurst()
    {
        // Set before SKL_Q, so the character cannot be hurt during the skill body or the following
        // 2 s.
        isQing = true;
        SKL_Q();
        if (Resources.Load<AudioClip>("音频/角色语音/" + name + "大招") != null)
        {
            Singleton<AudioManager>.Instance.PlayVoice(Resources.Load<AudioClip>("音频/角色语音/" + name + "大招"), 0.7f);
        }
        Singleton<ObjectPoolManager>.Instance.GetObject("元素爆发特效", Singleton<GameManager>.Instance.GameConf.元素爆发特效).GetComponent<光效>().Init(transform.position, "character", this, null, atk: 0, maxAtn: 999, hurtType: "usual");
        // EndSKL_Q clears isQing after 2 s unless Dead cancels the Invoke first.
        Invoke(nameof(EndSKL_Q), 2);
    }
    /// <summary>
    /// 子类重载函数，角色正常死亡后的独特行为
    /// </summary>
    protected virtual void OnUsualDead()
    {

    }
    /// <summary>
    /// 子类重载函数，角色退场后的独特行为
    /// </summary>
    protected virtual void OnDead()
    {

    }
    /// <summary>
    /// 子类重载函数，角色受伤时的的独特行为
    /// </summary>
    protected virtual float OnHurt(float hurtValue, int poiseDamage)
    {
        // Receives the damage left after shields and returns the amount applied to health; the
        // default passes it through unchanged.
        return hurtValue;
    }

    /// <summary>
    /// 子类重载函数，角色开大时的独特行为
    /// </summary>
    protected virtual void SKL_Q()
    {

    }
    void EndSKL_Q()
    {
        isQing = false;
    }

    public void Fly(int time) // 飞行 隔绝蜜罐蒙德草元素附着
    {
        isFlying = true;
        // Animator states are named after the character's object name with the 起飞 and 落地 suffixes,
        // so each flying character needs both states.
        animator.Play(name + "起飞");
        Invoke("ExitFly", time);
    }
    public void ExitFly()
    {
        isFlying = false;
        animator.Play(name + "落地");
    }
    protected void SetShield(string name, float value, bool stacking = false, float maxValue = 0, int time = int.MaxValue) // 叠加护盾
    {
        // A non-stacking shield replaces any shield with the same name.
        if (stacking == false)
        {
            shields.Remove(name);
            shields.Add(name, value);
        }
        else
        {
            if (shields.TryGetValue(name, out var s))
            {
                shields.Remove(name);
                // Stacking adds to the existing value, capped at maxValue: 40 plus 30 with a cap
                // of 60 gives 60. A new stacking shield is stored as min(value, maxValue), so
                // stacking callers need a positive maxValue.
                if (s + value < maxValue)
                {
                    shields.Add(name, s + value);
                }
                else
                {
                    shields.Add(name, maxValue);
                }
            }
            else
            {
                shields.Add(name, Mathf.Min(value, maxValue));
            }
        }
        HealthBar.UpdateBar(Hp, actMaxHp, shields, 2000);
        // int.MaxValue means the shield never expires. Any other time schedules CancelShield.
        if (time < int.MaxValue)
        {
            StartCoroutine(CancelShield(time, name));
        }
    }
    IEnumerator CancelShield(float time, string name)
    {
        yield return new WaitForSeconds(time);
        // Removes whatever shield holds this name when the timer ends, regardless of its value at
        // that time.
        if (shields.ContainsKey(name))
        {
            shields.Remove(name);
        }
        HealthBar.UpdateBar(Hp, actMaxHp, shields, 2000);
    }
}
