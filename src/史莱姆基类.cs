/*
 * Base for the small slimes. On init it puts the slime's own element on its body unless that
 * element is 风 or 岩. In challenge mode, a hit of that same element heals the slime by 5% of max HP
 * at most once every 3 seconds. The subclass's OnHurt_ then computes the damage.
 */
using UnityEngine;
using FToolBox;

public abstract class 史莱姆基类 : 魔物基类
{
    /// <summary>
    /// True while a heal is allowed. A heal clears it, and the delayed ResetTreatTimer call sets it
    /// again.
    /// </summary>
    bool treatTimer;
	protected override Vector3 OffsetPos => Vector3.zero;
	protected override AudioClip AttackAudioClip => Singleton<GameManager>.Instance.GameConf.史莱姆攻击;

	public virtual void OnInit_()
    {

    }
	public override void OnInit()
    {
        if(Element_A != Element.风 && Element_A != Element.岩)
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
        if(Singleton<PlayerManager>.Instance.challengeMode && hurtElement == Element_A && treatTimer)
        {
            Treat(maxHp * 0.05f);
            treatTimer = false;
            // Invoke looks the method up by name, so renaming ResetTreatTimer would silently stop
            // heals from coming back.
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
