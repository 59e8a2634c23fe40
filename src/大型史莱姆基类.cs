/*
 * Base for the large slimes. They share the small-slime heal rule, but at 10% of max HP, and they
 * can also fire a pooled projectile at a grid in their own row. Subclasses schedule
 * StartShootAnimation, which picks a target grid and switches the state from Walk to Aim.
 * ShootBall then spawns the bullet at that grid and clears it, so a successful aim has to come
 * before each shot.
 */
using UnityEngine;
using FToolBox;

public abstract class 大型史莱姆基类 : 魔物基类
{
    /// <summary>
    /// StartShootAnimation sets this and ShootBall reads and clears it. ShootBall dereferences it
    /// without a null check.
    /// </summary>
    private 网格 targetGrid;
    bool treatTimer;

    protected abstract AudioClip ShootAudioClip_ { get; }
    protected abstract 子弹基类 Ball { get; }
    protected abstract int BallAtk { get; }
    protected abstract bool IsParabolic { get; }
    protected abstract Vector3 CreateArrowOffsetPos { get; }

    protected override Vector3 OffsetPos => new Vector3(0, 0.17f);
    protected override AudioClip AttackAudioClip => Singleton<GameManager>.Instance.GameConf.史莱姆攻击;

    protected void StartShootAnimation()
    {
        // No aiming while frozen or while x is greater than 8 world units.
        if (isFrozen || transform.position.x > 8f)
        {
            return;
        }
        if (CurrState != AkumaState.Walk)
        {
            return;
        }
        // If no grid is found in this row, this is null and the state stays Walk.
        targetGrid = 网格管理器.Instance.GetThisLineGridByWorldPos(transform.position, (int)CurrGrid.Point.y, false);
        if (targetGrid != null && CurrState == AkumaState.Walk)
        {
            CurrState = AkumaState.Aim;
        }
    }
    protected void ShootBall()
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(ShootAudioClip_, 0.7f);
        子弹基类 b = Singleton<ObjectPoolManager>.Instance.GetObject(Ball.name, Ball.gameObject).GetComponent<子弹基类>();
        // The shot lands 0.1 units to the right of the target grid's position.
        Vector3 targetPos = targetGrid.Position + new Vector3(0.1f, 0);
        b.Init(BallAtk, transform.position + CreateArrowOffsetPos, -400, (int)CurrGrid.Point.y, IsParabolic, targetPos, null, this, false, "usual", true);
        targetGrid = null;
    }
    public virtual void OnInit_()
    {

    }
    public override void OnInit()
    {
        // This 0.8 is assigned before OnInit_, so 大型风史莱姆 can raise it to 1.2.
        repulseResistanceProportion = 0.8f;
        if (Element_A != Element.风 && Element_A != Element.岩)
        {
            ElementOnBody.Add(Element_A);
        }
        ResetTreatTimer();
        OnInit_();
    }
    private void ResetTreatTimer()
    {
        treatTimer = true;
    }
    public virtual float OnHurt_(float hurtValue, Element hurtElement, int ElementAmount, int poiseDamage, string hurtType)
    {
        return hurtValue;
    }
    protected override float OnHurt(float hurtValue, Element hurtElement, int ElementAmount, int poiseDamage, string hurtType)
    {
        if (Singleton<PlayerManager>.Instance.challengeMode && hurtElement == Element_A && treatTimer)
        {
            // Example: with maxHp 2000, a same-element hit heals 200 in challenge mode.
            Treat(maxHp * 0.1f);
            treatTimer = false;
            Invoke("ResetTreatTimer", 3);
        }
        return OnHurt_(hurtValue, hurtElement, ElementAmount, poiseDamage, hurtType);
    }
    public virtual void OnDead_()
    {

    }
    protected override void OnDead(bool isUsual)
    {
        OnDead_();
    }
}
