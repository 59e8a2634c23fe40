/*
 * Large wind slime. It flies, and its repulse resistance is 1.2 instead of the base 0.8. Because
 * its element is 风, the base gives it no element on its body. It fires a straight, non-parabolic
 * wind bullet from one unit above itself: first after 10 to 19 seconds, then every 射击间隔 seconds,
 * which is 15 in challenge mode.
 */
using UnityEngine;
using FToolBox;
using DG.Tweening;

public class 大型风史莱姆 : 大型史莱姆基类
{
    public int 风弹伤害;
    public float 射击间隔;

    protected override Element Element_A => Element.风;
    protected override AudioClip ShootAudioClip_ => Singleton<GameManager>.Instance.GameConf.大型风史莱姆发射风弹;
    protected override 子弹基类 Ball => Singleton<GameManager>.Instance.GameConf.大型风史莱姆的风弹.GetComponent<子弹基类>();
    protected override int BallAtk => 风弹伤害;
    protected override bool IsParabolic => false;
	protected override Vector3 CreateArrowOffsetPos => new Vector3(0, 1f);

	public override void OnInit_()
    {
        repulseResistanceProportion = 1.2f;
        isFlying = true;
        if (Singleton<PlayerManager>.Instance.challengeMode)
        {
            射击间隔 = 15f;
        }
        InvokeRepeating("StartShootAnimation", Random.Range(10, 20), 射击间隔);
    }

    public override float OnHurt_(float hurtValue, Element hurtElement, int ElementAmount, int poiseDamage, string hurtType)
    {
        hurtValue = ElementalLifeOnHurt(hurtElement, hurtValue);
        return hurtValue;
    }
}
