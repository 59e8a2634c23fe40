/*
 * Base for 深渊法师 enemies that hide behind a shield of 5×maxHp. While the shield has hp, OnHurt
 * passes each hit to OnHurtShield, reapplies Element_A and returns 0. Once the shield is emptied
 * the enemy is paralyzed and takes damage until Recover restores the shield. Flash runs every 20
 * s, or every 10 s in challenge mode. Subclass timers call StartShootAnimation, which stores
 * targetGrid for their ShootBullet.
 */
using UnityEngine;

public abstract class 深渊法师基类 : 魔物基类
{
    protected 网格 targetGrid;

    protected  override Vector3 OffsetPos => new Vector3(0, 0);

    protected override AudioClip AttackAudioClip => Singleton<GameManager>.Instance.GameConf.丘丘人攻击;

    protected void StartShootAnimation()
    {
        // No aim is taken while frozen, right of x = 8, not walking, or when canbeBreak is false.
        if (isFrozen || transform.position.x > 8)
        {
            return;
        }
        if (CurrState != AkumaState.Walk)
        {
            return;
        }
        if (!canbeBreak)
        {
            return;
        }

        // Stored for the subclass's ShootBullet, which clears it after firing.
        targetGrid = 网格管理器.Instance.GetThisLineGridByWorldPos(transform.position, (int)CurrGrid.Point.y,false);

        if (targetGrid != null && CurrState == AkumaState.Walk)
        {
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.深渊法师吟诵, 0.4f);
            CurrState = AkumaState.Aim;
        }
    }
    public virtual void OnInit_()
    {

    }
    public override void OnInit()
    {
        Shield.Init(maxHp * 5);

        OnInit_();

        float time = 20;
        //挑战模式闪现时间调低
        if (PlayerManager.Instance.challengeMode)
        {
            time = 10;
        }

        InvokeRepeating("Flash", time, time);

        ResetTreatTimer();
    }

    /// <summary>
    /// True when a challenge-mode heal from the enemy's own element is allowed. It is cleared on
    /// use and set again 3 s later.
    /// </summary>
    bool treatTimer;

    private void ResetTreatTimer()
    {
        treatTimer = true;
    }

    public virtual void OnHurtShield_(float hurtValue, Element hurtElement, int ElementAmount, int poiseDamage)
    {

    }

    public override void OnHurtShield(float hurtValue, Element hurtElement = Element.物理, int elementAmount = 1, int poiseDamage = 1, string hurtType = "usual")
    {
        StartColorEF(0.2f, Shield.GetComponent<SpriteRenderer>());
        // Hits of the enemy's own element deal no direct shield damage.
        if (hurtElement == Element_A)
            hurtValue = 0;


        Shield.OnHurt(hurtValue, hurtElement, elementAmount, poiseDamage);

        if (PlayerManager.Instance.challengeMode)
        {
            if (hurtElement == Element_A && elementAmount > 0 && treatTimer)
            {     
                // Heals a thirtieth of the maximum shield hp, e.g. 10 for a 300 shield.
                Shield.Treat(Shield.MaxHp / 30);
                treatTimer = false;
                Invoke("ResetTreatTimer",3);
            }
        }

        // The subclass's bonus damage receives the already-zeroed value for own-element hits.
        OnHurtShield_(hurtValue, hurtElement, elementAmount, poiseDamage);

        元素反应管理器.Instance.ElementLogoUpdate(ElementLogoColumn,Shield.ElementOnBody);

        // Paralyze runs only on the first emptying hit, because later hits already see Paralyzed.
        if (Shield.Hp <= 0)
        {
            if (CurrState != AkumaState.Paralyzed)
            {
                Paralyze();
            }
        }
    }

    private void Paralyze()
    {
        // The collider is enabled only while paralyzed; Recover disables it again.
        Collider.enabled = true;
        CurrState = AkumaState.Paralyzed;
        animator.Play(name + "瘫痪");
        //挑战模式速度调低
        if (PlayerManager.Instance.challengeMode)
        {
            animator.speed = 1.43f;
        }
    }


    public void Recover()
    {
        Collider.enabled = false;
        // Restores the enemy's own element and a full 5×maxHp shield with a refreshed health bar
        // before it walks again.
        AddElement(Element_A);
        Shield.Init(maxHp * 5);
        Shield.InitHealthBar();
        CurrState = AkumaState.Walk;
    }

    bool canbeBreak = true;

    public virtual float OnHurt_(float hurtValue, Element hurtElement, int ElementAmount, int poiseDamage, string hurtType)
    {
        return hurtValue;
    }
    protected override float OnHurt(float hurtValue, Element hurtElement, int ElementAmount, int poiseDamage, string hurtType)
    {
        // Returns 0 while the shield has hp, so the body takes no damage.
        if (Shield.Hp > 0)
        {
            OnHurtShield(hurtValue, hurtElement, ElementAmount, poiseDamage);
            AddElement(Element_A);
            return 0;
        }
        return hurtValue;
    }

    /// <summary>
    /// Plays the 闪现 animation only for a walking, unfrozen enemy at x &gt;= -6. DoFlash moves the
    /// enemy 1.4 units left.
    /// </summary>
    public void Flash()
    {
        if (isFrozen)
        {
            return;
        }

        if (CurrState != AkumaState.Walk)
        {
            return;
        }
        if (transform.position.x < -6)
        {
            return;
        }
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.深渊法师传送, 0.3f);
        if (CurrState != AkumaState.Paralyzed)
        {
            animator.Play(name+"闪现");
        }
    }

    public void DoFlash()
    {
        transform.position = transform.position + new Vector3(-1.4f, 0);
    }

    public virtual void OnDead_()
    {

    }

    protected override void OnDead(bool isUsual)
    {
        OnDead_();
    }
}
