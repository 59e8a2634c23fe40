/*
 * Large water slime. It fires a parabolic water ball from its own position and takes damage
 * through ElementalLifeOnHurt. The first aim comes 10 to 19 seconds after init, then repeats every
 * 射击间隔 seconds, which challenge mode forces to 8.
 */
using UnityEngine;
using FToolBox;
using DG.Tweening;
using Newtonsoft.Json.Linq;

public class 大型水史莱姆 : 大型史莱姆基类
{
    public int 水球伤害;
    public float 射击间隔;

    protected override Element Element_A => Element.水;
    protected override AudioClip ShootAudioClip_ => Singleton<GameManager>.Instance.GameConf.大型水史莱姆发射水球;
    protected override 子弹基类 Ball => Singleton<GameManager>.Instance.GameConf.大型水史莱姆的水球.GetComponent<子弹基类>();
    protected override int BallAtk => 水球伤害;
    protected override bool IsParabolic => true;
    protected override Vector3 CreateArrowOffsetPos => Vector3.zero;

    public override void OnInit_()
    {
        if (Singleton<PlayerManager>.Instance.challengeMode)
        {
            射击间隔 = 8f;
        }
        // The interval is read only once, here, so later changes to 射击间隔 do not affect the running
        // repeat.
        InvokeRepeating("StartShootAnimation", Random.Range(10, 20), 射击间隔);
    }

    public override float OnHurt_(float hurtValue, Element hurtElement, int ElementAmount, int poiseDamage, string hurtType)
    {
        hurtValue = ElementalLifeOnHurt(hurtElement, hurtValue);
        return hurtValue;
    }
}
