/*
 * Shared base for the 丘丘人 enemies. It fixes the sprite offset and the attack sound, and it ignores
 * shield hits. It also routes the protected OnHurt and OnDead hooks into the virtual OnHurt_ and
 * OnDead_ methods that subclasses override.
 */
using UnityEngine;

public abstract class 丘丘人基类 : 魔物基类
{
    protected override Vector3 OffsetPos => new Vector3(0, 0.2f);

    protected override AudioClip AttackAudioClip => Singleton<GameManager>.Instance.GameConf.丘丘人攻击;

    public override void OnHurtShield(float hurtValue, Element hurtElement = Element.物理, int elementAmount = 1, int poiseDamage = 1, string hurtType = "usual")
    {

    }

    /// <summary>
    /// By default this returns the damage unchanged, so any subclass that does not override it
    /// takes full hits.
    /// </summary>
    public virtual float OnHurt_(float hurtValue, Element hurtElement, int ElementAmount, int poiseDamage, string hurtType)
    {
        return hurtValue;
    }
    protected override float OnHurt(float hurtValue, Element hurtElement, int ElementAmount, int poiseDamage, string hurtType)
    {
        return OnHurt_(hurtValue, hurtElement, ElementAmount, poiseDamage, hurtType);
    }

    protected virtual void OnDead_()
    {

    }

    protected override void OnDead(bool isUsual)
    {
        OnDead_();
    }

    public override void OnInit()
    {
    }
}
