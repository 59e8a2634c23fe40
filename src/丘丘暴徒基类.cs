/*
 * Shared base for the 丘丘暴徒 enemies. It sets OffsetPos and the attack clip, and passes the OnInit,
 * OnHurt and OnDead hooks on to the overridable OnInit_, OnHurt_ and OnDead_. Subclasses can add
 * behaviour there without replacing the base setup.
 */
using UnityEngine;
using FToolBox;
using DG.Tweening;

public abstract class 丘丘暴徒基类 : 魔物基类
{
	protected override Vector3 OffsetPos => new Vector3(0, 0.6f);
	protected override AudioClip AttackAudioClip => Singleton<GameManager>.Instance.GameConf.丘丘人攻击;

	public virtual void OnInit_()
    {

    }
	public override void OnInit()
    {
        // This is set before OnInit_ runs, so a subclass can still override the repulse
        // resistance.
        repulseResistanceProportion = 0.7f;
        OnInit_();
    }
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
}
