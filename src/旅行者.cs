/*
 * Runs the player's movable melee character. Placement registers it on its grid, applies weapon
 * and constellation bonuses, starts a self-rescheduling attack timer and, if a nutrition bag is
 * owned, a one-second self-heal. The timer only plays an attack animation; the public Attack
 * method fires either the element skill, once timer_E exceeds the cooldown, or a normal sword
 * slash. Update advances the skill timer and handles input: selecting by click or left Alt, moving
 * to a clicked default grid, and deselecting. The grid's CurrTraveller is cleared when a move
 * starts and set on arrival, and this character's death defeats the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class 旅行者 : 角色基类
{
    public int maxHp;
    public float 普攻间隔, actualInterval;
    public int 普攻伤害;
    public float atk_A;
    public int E伤害;
    public int atk_E;
    public float E冷却;
    public int anemogranum;
    private 旅行者 travellerInGrid;
    /// <summary>
    /// Healing per second for SelfTreat; overwritten at placement according to the best bag owned.
    /// </summary>
    private int selfTreatAmount = 10;
    public float AtkBonus_A = 1f;
    public float AtkBonus_E = 1f;
    public float atkSpeed = 1f;

    /// <summary>
    /// Offset from the character position where the wind skill effect is spawned.
    /// </summary>
    private Vector3 createArrowOffsetPos = new Vector3(0, 0.5f);
    public int attackNum;
    public 挥砍范围 Detectors;
    public 武器 Weapon;
    public List<Sprite> WeaponsSp;

    private bool isSelected = false; // 是否被选中
    public bool isMoving = false;   // 是否正在移动

    protected override void OnInitForPlace()
    {
        // Resetting the skill timer means the skill first becomes available a full cooldown after
        // placement.
        timer_E = 0;
        isMoving = false;
        isSelected = false;
        CurrGrid.CurrTraveller = this;
        // Row y 0 gives order 400 and row 4 gives 0, so higher row indices draw behind lower ones.
        sortingGroup.sortingOrder = (4 - (int)CurrGrid.Point.y) * 100;
        attackNum = 0;

        SetWeapon();

        Invoke("StartAttack", 0.5f);

        if (Singleton<BagManager>.Instance.currGoods.Contains("初级便携营养袋"))
        {
            // Tiers are checked in rising order, so the highest owned bag wins, giving 10, 20 or
            // 40 healing per second; the two higher bags count only if the basic one is owned.
            selfTreatAmount = 10;
            if (Singleton<BagManager>.Instance.currGoods.Contains("中级便携营养袋"))
            {
                selfTreatAmount = 20;
            }
            if (Singleton<BagManager>.Instance.currGoods.Contains("高级便携营养袋"))
            {
                selfTreatAmount = 40;
            }
            // The heal repeats every second, starting one second after placement.
            InvokeRepeating("SelfTreat", 1, 1);
        }

        if (Singleton<BagManager>.Instance.currConstellation.TryGetValue("四方之风的记忆", out int level))
        {
            if (level >= 1)
            {
                // Constellation level 1 or higher cuts the skill cooldown by 1.5 seconds.
                E冷却 -= 1.5f;
            }
        }
    }

    //设置武器加成
    public void SetWeapon()
    {
        //普攻
        actualInterval = 普攻间隔;
        // Base values are copied from the configured fields before any bonus is added, so each
        // call starts from the same base; level 3 adds 100 to the normal attack.
        atk_A = 普攻伤害;
        if (Singleton<BagManager>.Instance.currConstellation.TryGetValue("四方之风的记忆", out int level))
        {
            if (level >= 3)
            {
                atk_A += 100;
            }
        }

        //技能
        atk_E = E伤害;
        if (Singleton<BagManager>.Instance.currConstellation.TryGetValue("四方之风的记忆", out level))
        {
            if (level >= 5)
            {
                AtkBonus_A = 1;
            }
        }
        AtkBonus_E = 1;
        atkSpeed = 1;
        actMaxHp = maxHp;
        // Default crit values are a 5% rate and a 1.5 damage multiplier, set before
        // Weapon.SetBonus runs on top of them.
        critRate = 0.05f;
        critDamage = 1.5f;

        Weapon.SetBonus();

        //血量
        Hp = actMaxHp;

        //切换武器
        Sprite weaponSp = null;
        // The sprite whose name equals the chosen weapon name is used; with no match, the current
        // sprite is kept.
        foreach (var item in WeaponsSp)
        {
            if (item.name == Singleton<PlayerManager>.Instance.TravllerWeapon)
            {
                weaponSp = item;
            }
        }
        if (weaponSp != null)
        {
            Weapon.GetComponent<SpriteRenderer>().sprite = weaponSp;
        }
    }

    void StartAttack()
    {
        // atkSpeed scales the interval, and animator speed is 2 minus atkSpeed, e.g. atkSpeed 0.8
        // gives 0.8 times the base interval and an animation speed of 1.2.
        actualInterval = 普攻间隔 * atkSpeed;
        animator.speed = 2 - atkSpeed;
        // Rescheduling happens before every early return, so the loop keeps running through
        // non-fight, disabled, moving or no-target states and resumes attacking by itself.
        Invoke("StartAttack", actualInterval);

        if (Singleton<LevelManager>.Instance.CurrLVState != LevelState.Fight)
        {
            return;
        }
        // 置灰状态持续进行
        if (isFrozen || dazed || isHiding)
        {
            return;
        }
        // 如果移动不攻击
        if (isMoving)
        {
            return;
        }
        // isFlying is passed to the detector, just as it decides canHurtAir for the slash in
        // NormalAttack.
        if (!Detectors.CheckAkumaOrShield(isFlying))
        {
            return;
        }
        // attackNum counts started attack animations and is reset when the skill fires.
        attackNum++;
        if (isFlying)
        {
            // Animation state names are the GameObject name plus a suffix, so the object name must
            // match the animator's states.
            animator.Play(name + "空中攻击");
        }
        else
        {
            animator.Play(name + "攻击");
        }
    }

    public void Attack()
    {
        //元素战技
        if (timer_E > E冷却 && Singleton<PlayerManager>.Instance.TravllerElement != "物理" && !Singleton<PlayerManager>.Instance.mode.Contains("御风而行"))
        {
            // The skill path is taken only when timer_E exceeds the cooldown, the element is not
            // 物理 and the 御风而行 mode is off; otherwise a normal slash is made.
            timer_E = 0;
            attackNum = 0;
            // 风 runs the wind skill, and an element not listed falls back to a normal slash.
            switch (Singleton<PlayerManager>.Instance.TravllerElement)
            {
                case "风":
                    SKL_E_风();
                    break;
                case "火":
                    break;
                case "水":
                    break;
                case "雷":
                    break;
                case "冰":
                    break;
                case "岩":
                    break;
                case "草":
                    break;
                default:
                    NormalAttack();
                    break;
            }
            Weapon.OnSKL_E();
        }
        //物理攻击
        else
        {
            NormalAttack();
        }
    }

    void NormalAttack()
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.单手剑击中, 0.5f);
        // The multiplier is rebuilt on every slash from the weapon's current bonus, replacing any
        // earlier AtkBonus_A value.
        AtkBonus_A = 1 + Weapon.AtkUpofPrototypeRancour;
        // For example, atk_A 200 with a weapon bonus of 0.25 gives 250 damage.
        float dmg = atk_A * AtkBonus_A;
        单手剑挥砍特效 单手剑挥砍动画 = Singleton<ObjectPoolManager>.Instance.GetObject("单手剑挥砍特效", Singleton<GameManager>.Instance.GameConf.单手剑挥砍特效).GetComponent<单手剑挥砍特效>();
        单手剑挥砍动画.Init(transform.position, "character", this, null, dmg, 1, 3);
        // The slash hits flying targets only when the traveller itself is flying.
        单手剑挥砍动画.canHurtAir = isFlying;
        Weapon.OnNormalAttack();
    }

    /// <summary>
    /// The attack animation keeps playing while targets remain in range; otherwise the state
    /// switches to the idle one for ground or air.
    /// </summary>
    public void ReturnToIdle()
    {
        if (Detectors.CheckAkumaOrShield(isFlying))
        {
            return;
        }
        if (isFlying)
        {
            animator.Play(name + "空中");
        }
        else
        {
            animator.Play(name + "");
        }
    }

    protected void SKL_E_风()
    {
        Vector3 targetPos = transform.position + createArrowOffsetPos;
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.风主E, 0.5f);
        风主E特效 ef = Singleton<ObjectPoolManager>.Instance.GetObject("风主E特效", Singleton<GameManager>.Instance.GameConf.风主E特效).GetComponent<风主E特效>();
        // Damage is truncated to an int, e.g. 150 times 1.2 gives 180.
        int dmg = (int)(atk_E * AtkBonus_E);
        ef.Init(dmg, targetPos, 300, (int)CurrGrid.Point.y, false, targetPos + Vector3.right, this, null);
        if (Singleton<BagManager>.Instance.currConstellation.TryGetValue("四方之风的记忆", out int level))
        {
            if (level >= 6)
            {
                // At level 6, Random.Range(0, 100) below 20 gives a 20% chance of two more
                // projectiles, at row index minus 1 and plus 1, offset 1.4 units up and down and
                // initialized with 250 instead of 300.
                if (Random.Range(0, 100) < 20)
                {
                    for (int i = -1; i <= 1; i+=2)
                    {
                        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.风主E, 0.5f);
                        风主E特效 sideEf = Singleton<ObjectPoolManager>.Instance.GetObject("风主E特效", Singleton<GameManager>.Instance.GameConf.风主E特效).GetComponent<风主E特效>();
                        sideEf.Init(dmg, targetPos + new Vector3(0, i*1.4f), 250, (int)CurrGrid.Point.y + i, false, targetPos + new Vector3(1, i * 1.4f), this, null);
                    }
                }
            }
        }
    }

    private void SelfTreat()
    {
        Treat(selfTreatAmount);
    }

    protected virtual void Update()
    {
        if (Singleton<LevelManager>.Instance.CurrLVState != LevelState.Fight)
        {
            return;
        }
        // The skill timer advances only during the fight state.
        timer_E += Time.deltaTime;

        if (Input.GetMouseButtonDown(0)) // 左键点击
        {
            // Input is ignored while UIManager holds a current card; this return also skips the
            // rest of Update for the frame.
            if (UIManager.Instance.CurrCard != null)
            {
                return;
            }
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            var targetGrid = 网格管理器.Instance.GetGridByWorldPos(mousePos);
            if (targetGrid == null)
            {
                return;
            }
            // Clicks farther than 1 unit from the grid position are ignored.
            if (Vector3.Distance(targetGrid.Position, mousePos) > 1.0f)
            {
                return;
            }
            // Clicking the grid this traveller occupies selects it; any other grid triggers a move
            // only if it is already selected.
            if (targetGrid.CurrTraveller == this)
            {
                //点击的是自身
                SelectTraveller();
            }
            else if (isSelected)
            {
                //其它位置
                MoveSelectedTraveller(targetGrid);
            }
        }

        if (Input.GetMouseButtonDown(1)) // 右键点击
        {
            if (UIManager.Instance.CurrCard != null)
            {
                return;
            }
            if (isSelected)
            {
                CancelSelect();
            }
        }

        if (Input.GetKeyDown(KeyCode.LeftAlt)) // 左 Alt
        {
            if (UIManager.Instance.CurrCard != null)
            {
                return;
            }
            if (isSelected)
            {
                CancelSelect(); // 取消选中
            }
            else
            {
                SelectTraveller(); // 重置为选中
            }
        }
    }

    private void SelectTraveller()
    {
        // A move in progress blocks selection, and SmoothMoveToGrid deselects at its start.
        if (isSelected || isMoving)
        {
            return;
        }

        isSelected = true;
        // isLightByCard and the flash amount are set together here and undone together in
        // CancelSelect.
        isLightByCard = true;
        foreach (SpriteRenderer sp in sps)
        {
            sp.material.SetFloat("_FlashAmount", 0.2f);
        }
    }

    private void CancelSelect()
    {
        isSelected = false;
        isLightByCard = false;
        foreach (SpriteRenderer sp in sps)
        {
            sp.material.SetFloat("_FlashAmount", 0f);
        }
    }

    private void MoveSelectedTraveller(网格 targetGrid)
    {
        if (isFrozen || dazed || isHiding)
        {
            return;
        }
        // Only default-type grids are move destinations; any other grid leaves the selection
        // unchanged.
        if (targetGrid.Type == GridType.Default)
        {
            StartCoroutine(SmoothMoveToGrid(targetGrid));
        }
    }

    private IEnumerator SmoothMoveToGrid(网格 targetGrid)
    {
        isMoving = true;
        SortingGroup group = GetComponentInChildren<SortingGroup>(); // 获取SortingGroup，包括子物体
        // The old grid is released at once, so it shows no traveller during the move.
        CurrGrid.CurrTraveller = null;
        CancelSelect();

        // 播放跑步动画
        if (isFlying)
        {
            animator.Play(name + "空中奔跑");
        }
        else
        {
            animator.Play(name + "奔跑");
        }

        Vector3 startPosition = transform.position;
        Vector3 targetPosition = targetGrid.Position;

        float elapsedTime = 0f;
        // Travel runs at 5 units per second, e.g. a 2.5-unit move takes 0.5 s.
        float duration = Vector2.Distance(startPosition, targetPosition) / 5f;

        if (targetGrid.CurrTraveller == this)
        {
            yield break;
        }
        while (elapsedTime < duration)
        {
            elapsedTime += Time.deltaTime;
            float t = elapsedTime / duration;

            transform.position = Vector3.Lerp(startPosition, targetPosition, t);
            // CurrGrid follows the point 0.6 units below the transform, so sorting order changes
            // while crossing rows.
            CurrGrid = 网格管理器.Instance.GetGridByWorldPos(transform.position + new Vector3(0, -0.6f));
            group.sortingOrder = (4 - (int)CurrGrid.Point.y) * 100;
            yield return null;
        }

        // The final grid, position, CurrTraveller and sorting order are all set once on arrival.
        CurrGrid = targetGrid;
        transform.position = targetPosition;
        targetGrid.CurrTraveller = this;
        group.sortingOrder = (4 - (int)CurrGrid.Point.y) * 100;

        // 播放移动结束动画
        if (isFlying)
        {
            animator.Play(name + "空中");
        }
        else
        {
            animator.Play(name + "");
        }
        // isMoving is cleared last, which re-enables attacks and selection.
        isMoving = false;
    }

    protected override float OnHurt(float hurtValue, int poiseDamage)
    {
        if (Singleton<PlayerManager>.Instance.mode.Contains("御风而行"))
        {
            // In 御风而行 mode, all incoming damage is cancelled.
            hurtValue = 0;
        }
        return hurtValue;
    }
    
    protected override void OnUsualDead()
    {
        // Losing this character loses the level.
        Singleton<LevelManager>.Instance.CurrLVState = LevelState.Defeat;
    }
}
