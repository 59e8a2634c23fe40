/*
 * Drives one enemy unit in a lane-based battle. Init sets its scaled health, speed, sorting order,
 * grid row and health bar. After that, Update runs a small state machine that walks the unit left
 * or pushes it right while the level is in the fight state. Trigger callbacks collect characters
 * in the same row as targets and switch the unit into attacking, and Attack damages the first
 * target. Incoming damage goes through Hurt, which drains named shields before the subtype's
 * OnHurt hook and the Hp setter; when health drops to zero, the setter routes through CurrState
 * into Dead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// Subtypes supply OffsetPos, the attack sound, the innate element and OnInit, and may override
/// OnHurt, OnDead, OnHurtShield and Repulsed.
/// </summary>
public abstract class 魔物基类 : MonoBehaviour
{
    protected Animator animator;
    protected Transform Shadow;
    protected SpriteRenderer shadow;
    protected Collider2D Collider;
    protected 网格 currGrid;
    /// <summary>
    /// Added to the position in Init after it is snapped to the row's height.
    /// </summary>
    abstract protected Vector3 OffsetPos { get; }
    /// <summary>
    /// Writing this field directly changes the state without playing an animation; Init and Dead do
    /// so, while the rest of this class goes through CurrState.
    /// </summary>
    public AkumaState currState;

    /// <summary>
    /// Every assignment replays the matching animation, and assigning Dead runs the whole death
    /// sequence.
    /// </summary>
    public AkumaState CurrState
    {
        get
        {
            return currState;
        }
        set
        {
            currState = value;
            ChangeAnimationByState();
        }
    }
    public 网格 CurrGrid { get { return currGrid; } }
    public AkumaInfoItem akumaInfo;
    protected SortingGroup sp = null;
    protected List<SpriteRenderer> sps;
    /// <summary>
    /// Set in Init from akumaInfo.MaxHp and then scaled by difficulty.
    /// </summary>
    public float maxHp;
    protected float actualHp;
    //临时增减的攻速体现为混合树动画播放速度，将随状态机或战斗阶段退出而被取消
    protected float actualSpeed;
    protected float actualATK;
    protected float actualAtkItv;
    protected float atkSpeed;
    /// <summary>
    /// Multiplies incoming push speed in Repulsed; 1 leaves it unchanged.
    /// </summary>
    protected float repulseResistanceProportion = 1;
    /// <summary>
    /// Multiplies the two-second freeze time in Frozen.
    /// </summary>
    protected float freezeResistance = 1;

    // 体现元素类
    protected abstract AudioClip AttackAudioClip { get; }
    protected abstract Element Element_A { get; }
    /// <summary>
    /// Elements currently applied to this unit, mirrored in the logo column after each change.
    /// </summary>
    public List<Element> ElementOnBody = new List<Element>();
    private 血条 HealthBar;
    public Vector3 HealthBarOffset;
    public GameObject ElementLogoColumn;
    /// <summary>
    /// Set to 0 by AddElement and to 3 after a melt or vaporize, then lowered by one every five
    /// seconds by ReduceElementTime.
    /// </summary>
    public int ElementTimer = 0;

    // 防御力减益类
    public float DefBonus;
    /// <summary>
    /// Per-element modifier starting at 0; resistance debuffs subtract from it and restore it
    /// later, and Init rebuilds it for each life.
    /// </summary>
    public Dictionary<Element, float> ElementDamageDef = new Dictionary<Element, float>{
            { Element.物理, 0 },
            { Element.火, 0 },
            { Element.冰, 0 },
            { Element.岩, 0 },
            { Element.水, 0 },
            { Element.草, 0 },
            { Element.雷, 0 },
            { Element.风, 0 }};

    // 护盾类
    public 盾牌基类 Shield;

    // 冻结类
    public bool isFrozen;

    // 超导类
    public int superconductTimer;

    // 飞地类
    public bool isHighSpeed;
    public bool isFlying;
    /// <summary>
    /// Raised by AddBreak and lowered by one every five seconds.
    /// </summary>
    public int breakCounter = 0;

    // 元素类
    protected Element actualElement_A;
    private Coroutine superconduct;
    /// <summary>
    /// Grid rows the unit stands in, filled only for units whose Weight is not 99; Move clears it
    /// when the unit enters a new row.
    /// </summary>
    public List<int> lineNums = new List<int>();

    // 推后类
    public float repulseSpeed = 0;

    // 护盾类
    public Dictionary<string, float> shields = new Dictionary<string, float>();

    // zzz类
    protected string WalkAnimation;
    protected string AttackAnimation;
    protected string AimAnimation;

    /// <summary>
    /// Characters in this unit's row whose triggers touch it; Attack hits only the first entry.
    /// </summary>
    private List<角色基类> targetChars = new List<角色基类>();

    public float Hp
    {
        get
        {
            return actualHp;
        }
        set
        {
            actualHp = value;
            // Reaching zero switches to Dead through the property, which runs Dead(true), and the
            // bar is then not updated.
            if (actualHp <= 0)
            {
                CurrState = AkumaState.Dead;
                return;
            }
            if (HealthBar != null && HealthBar.gameObject.activeInHierarchy)
            {
                HealthBar.UpdateBar(Hp, maxHp, shields, 2000);
            }
        }
    }

    public void HpRelease(float value)
    {
        // Goes straight through the Hp setter, so it can trigger death but skips shields and
        // damage numbers.
        Hp -= value;
    }

    // 必须初始化的不同部分
    abstract public void OnInit();
    /// <summary>
    /// Must run before the unit acts; it resets per-life state such as freezing, elements,
    /// resistances and counters. With isForAKumaShow it sets up a display-only unit with no health
    /// bar, the idle clip and a small vertical offset.
    /// </summary>
    public void Init(int lineNum, int orderNum, Vector2 pos, bool isForAKumaShow)
    {
        isFrozen = false;
        superconductTimer = 0;

        //检测难度以评价血量
        maxHp = akumaInfo.MaxHp;
        float diff = Singleton<PlayerManager>.Instance.difficulty;
        if(Singleton<PlayerManager>.Instance.challengeMode){diff = 4;}
        // Example: difficulty 3 gives non-boss units 3*0.5+0.5 = 2x health and Weight 99 units
        // 3*0.2+0.5 = 1.1x. Challenge mode forces difficulty 4, giving 2.5x, while Weight 99 units
        // get a flat 1.5x instead. Difficulty 1 or lower leaves MaxHp as is.
        if(diff > 1){if(akumaInfo.Weight != 99)
            {maxHp *= diff * 0.5f + 0.5f;}
            else
            {if(Singleton<PlayerManager>.Instance.challengeMode)maxHp *= 1.5f; else maxHp *= diff *0.2f + 0.5f;}
        }
        actualHp = maxHp;
        transform.SetPositionAndRotation(pos, Quaternion.identity);

        // Random.Range with floats includes both ends, so speed lies within Speed ± SpeedFloat.
        actualSpeed = akumaInfo.Speed + UnityEngine.Random.Range(-akumaInfo.SpeedFloat, akumaInfo.SpeedFloat);
        actualATK = akumaInfo.Atk;
        actualAtkItv = akumaInfo.AtkItv;
        atkSpeed = 1;
        ElementDamageDef = new Dictionary<Element, float>{
            { Element.物理, 0 },
            { Element.火, 0 },
            { Element.冰, 0 },
            { Element.岩, 0 },
            { Element.水, 0 },
            { Element.草, 0 },
            { Element.雷, 0 },
            { Element.风, 0 }};
        DefBonus = 0;

        animator = GetComponent<Animator>();
        // 每个魔物通过继承基类可以自定义自己的名称动画对应关系，这个代码中实际应用于魔物的“是否聚集时的状态替换”
        WalkAnimation = name;
        AttackAnimation = name + "攻击";
        AimAnimation = name + "瞄准";

        sp = GetComponentInChildren<SortingGroup>();

        sps = new List<SpriteRenderer>();
        // Without a SortingGroup, the unit must have a child named GameObject with a
        // SpriteRenderer, and that single renderer is then used for tinting and sort order.
        if (sp != null)
        {
            foreach (Transform unit in sp.transform)
            {
                if (unit.TryGetComponent<SpriteRenderer>(out var sp))
                {
                    sps.Add(sp);
                }

            }
        }
        else
        {
            sps.Add(transform.Find("GameObject").GetComponent<SpriteRenderer>());
        }

        // Clears tint, rotation and hit flash left over from an earlier life.
        foreach (var unit in sps)
        {
            unit.color = new Color(1, 1, 1, 1);
            unit.transform.rotation = Quaternion.Euler(0, 0, 0);
            unit.material.SetFloat("_FlashAmount", 0f);
        }

        Shadow = transform.Find("shadow");
        shadow = Shadow.GetComponent<SpriteRenderer>();
        shadow.color = new Color(0, 0, 0, 0.5f);


        // SetOrder runs before currGrid is set and uses only the row number.
        SetOrder(orderNum, lineNum);
        currGrid = 网格管理器.Instance.GetGridByLineNum(lineNum);
        // Snaps y to the row's height and adds the subtype offset, then looks the cell up again
        // from the final position so currGrid matches where the unit stands.
        transform.position = new Vector3(transform.position.x, currGrid.Position.y) + OffsetPos;
        currGrid = 网格管理器.Instance.GetGridByWorldPos(transform.position);
        lineNums.Clear();
        if (akumaInfo.Weight != 99) { lineNums.Add((int)currGrid.Point.y); }

        if (!isForAKumaShow)
        {
            GameObject HealthBarPrefab;
            HealthBarPrefab = Singleton<GameManager>.Instance.GameConf.血条;
            bool isBoss = false;
            if (akumaInfo.Weight == 99)
            {
                isBoss = true;
                HealthBarPrefab = Singleton<GameManager>.Instance.GameConf.Boss血条;
            }

            HealthBar = Instantiate(HealthBarPrefab, UIManager.Instance.transform).GetComponent<血条>();

            HealthBar.Init(gameObject, HealthBarOffset, null, isBoss);

            HealthBar.UpdateBar(Hp, maxHp, null);

            ElementLogoColumn = HealthBar.elementLogoColumn;

            // The field is set directly so ChangeAnimationByState does not run. The walk clip is
            // started by hand at a random point so units spawned together do not animate in step.
            currState = AkumaState.Walk;
            animator.Play(Animator.StringToHash(name), 0, UnityEngine.Random.Range(0f, 1f));// 调整动画启动时间
        }
        else
        {
            CurrState = AkumaState.Idle;
            // Example: orderNum 2 moves the unit by 0.05 - 0.06 = -0.01 units.
            transform.position += new Vector3(0, - orderNum * 0.03f + 0.05f);
        }
        breakCounter = 0;
        ElementOnBody = new List<Element>();
        // Copied before OnInit so subtypes can read or change it there.
        actualElement_A = Element_A;
        OnInit();
        // Shield bars are set up only after OnInit and only outside display mode, where the unit's
        // own bar exists.
        if (!isForAKumaShow && Shield != null)
        {
            Shield.InitHealthBar();
        }
        元素反应管理器.Instance.ElementLogoUpdate(ElementLogoColumn, ElementOnBody);
        ElementTimer = 0;
        // Dead cancels this repeat.
        InvokeRepeating(nameof(ReduceElementTime), 5f, 5f);
        Collider = GetComponent<Collider2D>();
        Collider.enabled = true;
    }

    /// <summary>
    /// Both counters stop at zero.
    /// </summary>
    private void ReduceElementTime()
    {
        if (ElementTimer > 0)
        {
            ElementTimer--;
        }
        if (breakCounter > 0) { breakCounter--; }
    }

    /// <summary>
    /// Hook for subtypes to change the damage left after shields; its result is what Hurt subtracts
    /// from Hp.
    /// </summary>
    protected virtual float OnHurt(float hurtValue, Element hurtElement, int ElementAmount, int poiseDamage, string hurtType = "usual")
    {
        return hurtValue;
    }

    protected virtual void OnDead(bool isUsual)
    {

    }
    /// <summary>
    /// Example: row 1 with orderNum 7 gives 300 + 7 = 307, so lower row numbers draw above higher
    /// ones while orderNum stays under 100. The shield and every child tagged AkumaWeapon get the
    /// same order.
    /// </summary>
    void SetOrder(int orderNum, int lineNum)
    {
        int baseOrder = (4 - lineNum) * 100;
        if (sp != null)
        {
            sp.sortingOrder = baseOrder + orderNum;
        }
        else
        {
            sps[0].sortingOrder = baseOrder + orderNum;
        }
        if (Shield != null)
        {
            Shield.GetComponent<SpriteRenderer>().sortingOrder = baseOrder + orderNum;
        }
        foreach (Transform unit in transform)
        {
            if (unit.CompareTag("AkumaWeapon"))
            {
                unit.GetComponent<SpriteRenderer>().sortingOrder = baseOrder + orderNum;
            }
        }
    }
    protected void ChangeAnimationByState()
    {
        switch (currState)
        {
            case AkumaState.Idle:
                if(animator!=null)
                {SetAnimatorSpeed(1);
                animator.Play(Animator.StringToHash(name + "闲置"), 0, UnityEngine.Random.Range(0f, 1f));}
                break;
            case AkumaState.Walk:
                // Walk and Repulsed share the walk clip, and Play is skipped when that clip is
                // already running, so being pushed does not restart it.
                AnimatorStateInfo stateInfoBase_walk = animator.GetCurrentAnimatorStateInfo(0);
                if (!stateInfoBase_walk.IsName(WalkAnimation))
                {// 如果不是正确状态才转换
                    animator.Play(WalkAnimation);
                }
                break;
            case AkumaState.Repulsed:
                AnimatorStateInfo stateInfoBase_re = animator.GetCurrentAnimatorStateInfo(0);
                if (!stateInfoBase_re.IsName(WalkAnimation))
                {// 如果不是正确状态才转换
                    animator.Play(WalkAnimation);
                }
                break;
            case AkumaState.Attack:
                // Attack speed is applied to the whole animator, and Move and Idle later overwrite
                // it.
                SetAnimatorSpeed(atkSpeed);
                animator.Play(AttackAnimation);
                break;
            case AkumaState.Aim:
                if(animator!=null)
                {SetAnimatorSpeed(1);
                animator.Play(AimAnimation);}
                break;
            case AkumaState.Dead:
                // Dead(true) takes the usual death path with fade and drops.
                Dead(true);
                break;
            case AkumaState.Paralyzed:

                break;
        }
    }

    /// <summary>
    /// Runs as a coroutine: the tint and paused animator last 2 * freezeResistance seconds, e.g. 3
    /// seconds at 1.5. Dead's StopAllCoroutines ends it early without FrozenCancel.
    /// </summary>
    public IEnumerator Frozen()
    {
        isFrozen = true;
        foreach (var t in sps)
        {
            t.color = new Color(0f, 0.8f, 1f, 1f);
        }
        if (animator != null) { animator.speed = 0; }
        yield return new WaitForSeconds(2 * freezeResistance);
        FrozenCancel();
    }
    public void FrozenCancel()
    {
        isFrozen = false;
        // Also drops the Element.冻结 marker so the logo column matches.
        if (ElementOnBody.Contains(Element.冻结)) { ElementOnBody.Remove(Element.冻结); }
        元素反应管理器.Instance.ElementLogoUpdate(ElementLogoColumn, ElementOnBody);
        foreach (var t in sps)
        {
            if (t == null)
            {
                return;
            }
            t.color = new Color(1f, 1f, 1f, 1f);
        }
        animator.speed = 1;
    }

    /// <summary>
    /// Deals three ticks one second apart, each only while both Element.雷 and Element.水 are still
    /// on the body; afterwards both are removed even if no tick landed.
    /// </summary>
    public IEnumerator Electro_Charged(int Electro_ChargedHurtValue)
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(1);
            //生存确认
            if (ElementOnBody.Contains(Element.雷) && ElementOnBody.Contains(Element.水))
            {
                (float hurtValue, bool isCrit) = 伤害计算器.Instance.HurtAkuma(Electro_ChargedHurtValue, Element.雷, 0, null, this, "感电");
                Hurt(hurtValue, Element.雷, 0, 5, "感电");
            }
        }
        if (ElementOnBody.Contains(Element.雷)) { ElementOnBody.Remove(Element.雷); }
        if (ElementOnBody.Contains(Element.水)) { ElementOnBody.Remove(Element.水); }
        元素反应管理器.Instance.ElementLogoUpdate(ElementLogoColumn, ElementOnBody);
    }

    /// <summary>
    /// Calling again while active only restarts the 12-second timer; the -0.25 physical modifier is
    /// applied just on first start, so it does not stack. Example: 0 becomes -0.25, and a second
    /// call at second 5 keeps -0.25 until 12 seconds after that call.
    /// </summary>
    public void Superconduct()
    {
        if (superconduct != null)
        {
            StopCoroutine(superconduct);

        }
        else if (ElementDamageDef.ContainsKey(Element.物理))
        {
            ElementDamageDef[Element.物理] -= 0.25f;
        }
        superconduct = StartCoroutine(DoSuperconduct());
    }

    IEnumerator DoSuperconduct()
    {
        superconductTimer = 12;
        for (int i = 0; i < 12; i++)
        {
            yield return new WaitForSeconds(1);
            superconductTimer -= 1;
        }
        // Clearing the handle lets the next Superconduct apply the penalty again.
        if (ElementDamageDef.ContainsKey(Element.物理)) { ElementDamageDef[Element.物理] += 0.25f; }
        superconduct = null;
    }

    #region 元素部分

    //攻击与AWE
    protected float ElementalLifeOnHurt(Element hurtElement, float hurtValue, bool attach = true)
    {
        // Damage of the unit's own element is cancelled with the 免疫 text, and Element.风 and
        // Element.岩 are never attached by this helper.
        if (hurtElement == actualElement_A && hurtValue > 0)
        {
            hurtValue = 0;
            元素反应文字管理器.Instance.ShowText("免疫", transform.position);
        }
        if (attach && !ElementOnBody.Contains(actualElement_A) && actualElement_A != Element.风 && actualElement_A != Element.岩)
        {
            ElementOnBody.Add(actualElement_A);
        }
        return hurtValue;
    }

    #endregion

    #region 控制部分

    //推后
    public void BeRepulsed(float time, float speed, 角色基类 chara, string tag)
    {
        StartCoroutine(Repulsed(time, speed, chara, tag));
    }

    /// <summary>
    /// Speed is scaled by 1000 here and divided by 3000 in Move, so speed 1.5 moves 0.5 units per
    /// second. A character holding the 温迪法阵 buff doubles it.
    /// </summary>
    public virtual IEnumerator Repulsed(float time, float speed, 角色基类 chara, string tag)
    {
        speed *= 1000;
        if(chara != null)
        {
            if(chara.buffs.ContainsKey("温迪法阵"))
            {
                speed *= 2;
            }
        }
        // 限制不会被击飞
        if (CurrState != AkumaState.Paralyzed && CurrState != AkumaState.Aim)
        {
            // Paralyzed or Aim units ignore the push entirely.
            CurrState = AkumaState.Repulsed;
            speed *= repulseResistanceProportion;
            // Pushes add up, and each coroutine later subtracts only its own part. The unit
            // returns to Walk only when the sum is back near zero and nothing else changed the
            // state. Example: pushes of 1500 and 900 give 2400, then 900 after the first ends.
            repulseSpeed += speed;
            yield return new WaitForSeconds(time);
            repulseSpeed -= speed;
            if (Mathf.Approximately(repulseSpeed, 0) && CurrState == AkumaState.Repulsed)
            {
                CurrState = AkumaState.Walk;
                repulseSpeed = 0;
            }
        }
    }

    public void AddBreak(int num, 角色基类 chara)
    {
        breakCounter += num;
    }
    #endregion

    #region  元素debuff部分

    //减元素抗
    public void StartElementDefDown(Element element, float bonus, float time)
    {
        StartCoroutine(ElementDefDown(element, bonus, time));
    }
    /// <summary>
    /// Overlapping calls stack: two 0.2 debuffs on the same element give -0.4 until the first
    /// expires. Dead's StopAllCoroutines also stops the restore.
    /// </summary>
    public IEnumerator ElementDefDown(Element element, float bonus, float time)
    {
        if (ElementDamageDef.ContainsKey(element)) { ElementDamageDef[element] -= bonus; }
        yield return new WaitForSeconds(time);
        if (ElementDamageDef.ContainsKey(element)) { ElementDamageDef[element] += bonus; }
    }

    //护甲类
    public void StartDefDown(float bonus, float time)
    {
        StartCoroutine(DefDown(bonus, time));
    }
    /// <summary>
    /// Same pattern as ElementDefDown, applied to the flat DefBonus.
    /// </summary>
    public IEnumerator DefDown(float bonus, float time)
    {
        DefBonus -= bonus;
        yield return new WaitForSeconds(time);
        DefBonus += bonus;
    }
    #endregion

    #region 治疗
    /// <summary>
    /// Heals up to the missing health, e.g. 80 of 100 health with 50 healing ends at 100; does
    /// nothing once health is zero or less.
    /// </summary>
    public void Treat(float treatAmount)
    {
        if (Hp <= 0)
        { return; }
        float true_treatAmount = treatAmount;
        if (treatAmount > maxHp - Hp) { true_treatAmount = maxHp - Hp; }
        Hp += true_treatAmount;
    }
    #endregion

    //必须的互动部分
    protected void Update()
    {
        FSM();

    }

    //包含状态机，基类包含整理陆地
    private void FSM()
    {
        // Movement runs only during LevelState.Fight, and units with Weight 99 are never moved
        // here.
        if (Singleton<LevelManager>.Instance.CurrLVState != LevelState.Fight)
            return;
        if (akumaInfo.Weight == 99) { return; }
        // Walk and Repulsed both call Move; Move never sets either state, so it runs at most once
        // per frame.
        switch (currState)
        {
            case AkumaState.Walk:
                Move();
                break;
        }
        switch (currState)
        {
            case AkumaState.Repulsed:
                Move();
                break;
        }
    }
    private void Move()
    {
        // Freezing pauses the animator every frame and skips all movement, including an active
        // push.
        if (isFrozen) { SetAnimatorSpeed(0); return; }
        //行走与小移动直接用transform
        float moveSpeedGround = 1f;

        // The Element.冰 factor enlarges the divisor, so iced units walk slower.
        if (ElementOnBody.Contains(Element.冰))
        {
            moveSpeedGround = 1.3f;
        }
        // Averages 1 with the ratio of base speed to effective speed; Speed 5 and actualSpeed 5
        // with ice gives (5/6.5 + 1)/2 ≈ 0.88.
        SetAnimatorSpeed((akumaInfo.Speed / (actualSpeed * moveSpeedGround) + 1) / 2);
        // Walking moves 1.4 / tmpSpeed units per second to the left, e.g. about 0.22 at 6.5.
        float tmpSpeed = actualSpeed * moveSpeedGround;
        // While pushed, the unit moves right and the grid and row list are not refreshed.
        if (repulseSpeed > 0.0001f)
        {
            transform.Translate(new Vector2(Time.deltaTime * repulseSpeed / 1000 / 3 , 0));
        }
        else
        {
            currGrid = 网格管理器.Instance.GetGridByWorldPos(transform.position);
            if (akumaInfo.Weight != 99)
            {
                // Leaving the stored rows resets the list; the current row is then added every
                // frame, so the list can hold repeats.
                if (!lineNums.Contains((int)currGrid.Point.y)) { lineNums.Clear(); }
                lineNums.Add((int)currGrid.Point.y);
            }

            //处理进家门的情况
            if (currGrid.Point.x == 0 && currGrid.Position.x - transform.position.x > 0.5f)
            {
                // Once the unit is more than 0.5 units past the centre of column 0, it heads
                // straight for the object named 地脉镇石, offset 0.5 to the right, at twice the
                // walking rate.
                Vector2 pos = transform.position;
                Vector2 homePos = GameObject.Find("地脉镇石").transform.position + new Vector3(0.5f, 0);
                Vector2 direction = (homePos - pos).normalized;
                transform.Translate(direction * Time.deltaTime / tmpSpeed * 2);
                if (Vector2.Distance(pos, homePos) < 0.2f)
                {
                    // Coming within 0.2 costs one Completeness point and removes the unit through
                    // Dead(), the non-usual path without drops.
                    Singleton<LevelManager>.Instance.Completeness -= 1;
                    Singleton<AudioManager>.Instance.PlayEFAudio(AttackAudioClip, 0.7f);
                    Dead();

                }
            }//除此以外都是尘世的平稳移动
            else
            {
                transform.Translate(new Vector2(-1.4f, 0) * Time.deltaTime / tmpSpeed);
            }
        }

    }

    private void SetAnimatorSpeed(float speed)
    {
        if(animator != null)
        {
            animator.speed = speed;
        }
    }

    /// <summary>
    /// Uses the first target only and stops if that target is gone or has no health left. Damage is
    /// computed first, the reaction is applied with the unit's own element, and then the character
    /// takes the computed damage.
    /// </summary>
    public void Attack()
    {
        if (currGrid == null) return;
        if (targetChars.Count == 0) return;
        if (targetChars[0] == null) return;
        if (targetChars[0].Hp <= 0) return;

        var CharCom = targetChars[0].GetComponent<角色基类>();
        Singleton<AudioManager>.Instance.PlayEFAudio(AttackAudioClip,0.7f);
        float hurtValue = 伤害计算器.Instance.HurtChara(actualATK, actualElement_A, 1, CharCom, this,"usual");
        元素反应管理器.Instance.ElementalReactions(actualElement_A, 1, 1, this, CharCom, null, 1);
        CharCom.GetComponent<角色基类>().Hurt(hurtValue, actualElement_A, 1, 1);

    }
    #region 碰撞部分：移动触发 & 攻击触发 & （计时攻击触发由invoke和动画事件做）
    void OnTriggerEnter2D(Collider2D collision)
    {
        HandleCollision(collision, false);
    }
    void OnTriggerStay2D(Collider2D collision)
    {
        HandleCollision(collision, true);
    }
    /// <summary>
    /// Only objects tagged Char that carry a 角色基类 and have a grid cell count, and the row match
    /// compares grid Point.y.
    /// </summary>
    private void HandleCollision(Collider2D collision, bool isStayEvent)
    {
        if (!collision.CompareTag("Char")) return;
        if (!collision.TryGetComponent<角色基类>(out var chara)) return;
        if (CurrGrid == null || chara.CurrGrid == null) return;
        
        bool isOnOneLineWithCharacter = chara.CurrGrid.Point.y == CurrGrid.Point.y;
        
        // A character that changed rows is dropped from the targets.
        if (!isOnOneLineWithCharacter && targetChars.Contains(chara))
        {
            targetChars.Remove(chara);
            return;
        }

        if (isOnOneLineWithCharacter && !targetChars.Contains(chara))
        {
            targetChars.Add(chara);
            // A new target turns a walking unit with nonzero attack into attacking, unless it
            // flies.
            if (CurrState == AkumaState.Walk && actualATK != 0 && !isFlying)
            {
                CurrState = AkumaState.Attack;
            }
        }

        // Stay events let a unit that went back to Walk while still touching a target resume
        // attacking; this also needs a positive attack interval.
        if (isStayEvent && !isFlying && CurrState == AkumaState.Walk && actualAtkItv > 0f && targetChars.Count > 0)//巡逻没有攻击判定
            CurrState = AkumaState.Attack;
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Char") && collision.TryGetComponent<角色基类>(out var chara))
        {
            targetChars.Remove(chara);
        }
    }
    #endregion

    /// <summary>
    /// Leaves Attack only when no targets remain, and always leaves Aim.
    /// </summary>
    public void RecoverToWalk()
    {
        if (targetChars.Count == 0 && CurrState == AkumaState.Attack)
        {
            CurrState = AkumaState.Walk;
        }
        if (CurrState == AkumaState.Aim) { CurrState = AkumaState.Walk; }
    }

    #region 伤害部分
    
    public virtual void OnHurtShield(float hurtValue, Element hurtElement = Element.物理, int elementAmount = 1, int poiseDamage = 1, string hurtType = "usual")
    {
        
    }
    /// <summary>
    /// Shields absorb damage first, taking entries from the end of the dictionary as Last() yields
    /// them. Example: shields {a:30, b:50} and 70 damage remove b after 50 and leave a at 10, with
    /// nothing reaching health.
    /// </summary>
    public void Hurt(float hurtValue, Element hurtElement = Element.物理, int elementAmount = 1, int poiseDamage = 1, string hurtType = "usual")
    {
        float tmpHurtValue = hurtValue;
        float shielded = 0;
        while (tmpHurtValue > 0 && shields.Count != 0)
        {
            var shield = shields.Last();
            string tmpTag = shield.Key;
            float value = shield.Value;
            if (value > tmpHurtValue)
            {
                shields[tmpTag] -= tmpHurtValue;
                shielded += tmpHurtValue;
                tmpHurtValue = 0;
                break;
            }
            else
            {
                tmpHurtValue -= value;
                shielded += value;
                shields.Remove(tmpTag);
            }
        }

        // Absorbed damage gets its own number; a hurtType containing 超载 shows that label instead
        // of the element name.
        if(shielded > 0)
        {
            string hurtElementText = hurtElement.ToString();
            if(hurtType.Contains("超载")) { hurtElementText = "超载";}
            Instantiate(Singleton<GameManager>.Instance.GameConf.伤害数字, transform.position, Quaternion.identity, UIManager.Instance.transform.Find("血条")).GetComponent<伤害数字>().ShowHurtNum((int)Math.Round(shielded), hurtElementText, false, true, false);
        }

        hurtValue = OnHurt(tmpHurtValue, hurtElement, elementAmount, poiseDamage, hurtType);
        // Damage is rounded to whole points before it reaches the Hp setter, which can start
        // death.
        Hp -= (float)Math.Round(hurtValue);

        if(hurtValue > 0)
        {
            string hurtElementText = hurtElement.ToString();
            if(hurtType.Contains("超载")) { hurtElementText = "超载";}
            Instantiate(Singleton<GameManager>.Instance.GameConf.伤害数字, transform.position, Quaternion.identity, UIManager.Instance.transform.Find("血条")).GetComponent<伤害数字>().ShowHurtNum((int)Math.Round(hurtValue), hurtElementText, true, false, hurtType.Contains("暴击"));
        }

        // Follow-up effects run only if the unit survived: the 乘胜追击 buff with a critical hit
        // lowers DefBonus by 0.4 for 10 seconds, and each renderer flashes for 0.1 seconds.
        if (Hp > 0)
        {
            if(Buff管理器.Instance.buffList.Contains("乘胜追击") && hurtType.Contains("暴击"))
            {
                StartDefDown(0.4f, 10);
            }
            foreach (var t in sps)
            {
                StartColorEF(0.1f, t);
            }
            元素反应管理器.Instance.ElementLogoUpdate(ElementLogoColumn, ElementOnBody);
        }

    }
    /// <summary>
    /// Resolves melt and vaporize here by removing the consumed elements, then hands the element to
    /// 元素反应管理器 for other reactions. Example: adding Element.火 to a body with Element.水 and
    /// Element.冰 removes both, shows both texts and sets ElementTimer to 3.
    /// </summary>
    public void AddElement(Element element)
    {
        ElementTimer = 0;
        if (element == Element.火)
        {
            if (ElementOnBody.Contains(Element.水))
            {
                ElementOnBody.Remove(Element.水);
                元素反应文字管理器.Instance.ShowText("蒸发", transform.position);
                ElementTimer = 3;
            }
            if (ElementOnBody.Contains(Element.冰) || ElementOnBody.Contains(Element.冻结))
            {
                if(ElementOnBody.Contains(Element.冰)) { ElementOnBody.Remove(Element.冰); }
                if(ElementOnBody.Contains(Element.冻结)) { ElementOnBody.Remove(Element.冻结); }
                元素反应文字管理器.Instance.ShowText("融化", transform.position);
                ElementTimer = 3;
            }
        }
        if (element == Element.水)
        {
            if (ElementOnBody.Contains(Element.火))
            {
                ElementOnBody.Remove(Element.火);
                元素反应文字管理器.Instance.ShowText("蒸发", transform.position);
                ElementTimer = 3;
            }
        }
        if (element == Element.冰)
        {
            if (ElementOnBody.Contains(Element.火) || ElementOnBody.Contains(Element.燃烧))
            {
                if(ElementOnBody.Contains(Element.火)) { ElementOnBody.Remove(Element.火); }
                if(ElementOnBody.Contains(Element.燃烧)) { ElementOnBody.Remove(Element.燃烧); }
                元素反应文字管理器.Instance.ShowText("融化", transform.position);
                ElementTimer = 3;
            }
        }
        元素反应管理器.Instance.ElementalReactions(element, 1, 0, this, null, null, 0);
        元素反应管理器.Instance.ElementLogoUpdate(ElementLogoColumn, ElementOnBody);
    }
    #endregion



    #region 死亡部分
    /// <summary>
    /// The collider and the manager entry are removed first so nothing targets the unit again, and
    /// coroutines are stopped before DoDead starts the fade.
    /// </summary>
    public void Dead(bool isUsual = false)
    {
        Collider.enabled = false;
        魔物管理器.Instance.RemoveAkuma(this);          //移除
        CancelInvoke();                                 // 这确保了任何 Invoke() 调用的方法或计划的协程都会被停止
        StopAllCoroutines();
        OnDead(isUsual);// 进行死亡的其它预处理
        ElementOnBody.Clear();
        元素反应管理器.Instance.ElementLogoUpdate(ElementLogoColumn, ElementOnBody);
        // Set through the field so the Dead branch of ChangeAnimationByState is not entered again.
        currState = AkumaState.Idle;
        if (HealthBar != null) { Destroy(HealthBar.gameObject); }
        // Units with Weight 99 or more stay in the scene after this cleanup.
        if (akumaInfo.Weight < 99) DoDead(isUsual);
    }
    /// <summary>
    /// Resets the flash on every renderer and on the shield, sets the shield's Hp to 0 and hides
    /// the shadow.
    /// </summary>
    void DoDead(bool isUsual)
    {
        //清除shader

        foreach (var sp in sps)
        {
            sp.material.SetFloat("_FlashAmount", 0f);
        }

        if (Shield != null)
        {
            Shield.GetComponent<SpriteRenderer>().material.SetFloat("_FlashAmount", 0f);
            Shield.Hp = 0;
        }
        ElementOnBody.Clear();
        shadow.color = new Color(0, 0, 0, 0);
        // Usual deaths fade out and may drop rewards; other deaths destroy the object at once.
        if (isUsual)
        {
            StartCoroutine(DeadColorEF());
            // Range(0, 100) returns 0 to 99, so this is a 5% chance, and the drop is worth Weight
            // * 5, e.g. 40 for Weight 8.
            if (UnityEngine.Random.Range(0, 100) < 5) { Singleton<ObjectPoolManager>.Instance.GetObject(Singleton<GameManager>.Instance.GameConf.摩拉.name, Singleton<GameManager>.Instance.GameConf.摩拉).GetComponent<摩拉>().Init(transform.position, (int)(akumaInfo.Weight * 5));
            
            UIManager.Instance.ShowTutorialEntries("摩拉");
            }

            // Example: Weight 20 yields an orb worth 4.
            if (akumaInfo.Weight > 10) Singleton<ObjectPoolManager>.Instance.GetObject(Singleton<GameManager>.Instance.GameConf.元素晶球.name, Singleton<GameManager>.Instance.GameConf.元素晶球).GetComponent<元素晶球>().Init(transform.position, (int)(akumaInfo.Weight / 5));
            // Score grows with Weight times the x distance from 地脉镇石, so kills farther right score
            // more.
            if (Singleton<LevelManager>.Instance.currLevelName.Contains("深境螺旋")) Singleton<LevelManager>.Instance.Score += (int)(akumaInfo.Weight * (transform.position.x - GameObject.Find("地脉镇石").transform.position.x));//深境螺旋记分公式
        }
        else Destroy(gameObject);
    }
    
    IEnumerator DeadColorEF()
    {
        if(animator != null)
        {animator.speed = 0;}
        // About ten steps of 0.01 seconds each darken the tint and lower alpha, with a slight red
        // lift.
        for (float i = 1; i > 0; i -= 0.1f)
        {
            foreach (var t in sps)
            {
                t.color = new Color(i + 0.2f, i, i, i);
            }
            yield return new WaitForSeconds(0.01f);
        }
        Destroy(gameObject);
    }
    #endregion

    #region 受伤形变部分
    protected void StartColorEF(float hurtLength, SpriteRenderer sp)
    {
        // Unity cannot start coroutines on an inactive object, so the flash is skipped then.
        if (!gameObject.activeSelf) { return; }
        if (sp.name == "木棍" || sp.name == "火斧") { return; }
        StartCoroutine(ColorEFByShader(hurtLength, sp));

    }
    protected IEnumerator ColorEFByShader(float hurtLength, SpriteRenderer sp)
    {
        // The flash amount starts at hurtLength and falls by frame time until it reaches 0.
        while (hurtLength > 0)
        {
            sp.material.SetFloat("_FlashAmount", hurtLength);
            hurtLength -= Time.deltaTime;
            yield return null;
        }
        sp.material.SetFloat("_FlashAmount", 0f);
    }


    #endregion

    #region 安装护盾类：

    /// <summary>
    /// Without stacking, a shield replaces any entry of the same name. With stacking, the value
    /// adds to the old one and is capped at maxValue, e.g. 30 + 50 with cap 60 gives 60; a new
    /// stacking entry also starts at no more than maxValue.
    /// </summary>
    protected void SetShield(string name, float value, bool stacking = false, float maxValue = 0)
    {
        if (!stacking)
        {
            shields.Remove(name);
            shields.Add(name, value);
        }
        else
        {
            if (shields.TryGetValue(name, out var preValue))
            {
                shields.Remove(name);
                if (preValue + value < maxValue) { shields.Add(name, preValue + value); }
                else { shields.Add(name, maxValue); }
            }
            else { shields.Add(name, Mathf.Min(value, maxValue)); }
        }
        HealthBar.UpdateBar(Hp, maxHp, shields);
    }

    #endregion


}
