/*
 * Flying wind core that falls to the ground once. It falls after 70 seconds, or when a hit would
 * leave HP at or below 75% of max (50% in challenge mode). Falling paralyses it and switches its
 * walk animation to the ground version. Charge either lifts it back up (challenge mode) or starts
 * a high-speed ground run that halves actualSpeed. During that run repulses are ignored until
 * breakCounter reaches 5, which also ends the run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FToolBox;

public class 狂风之核 : 魔物基类
{
    bool fallen;
	protected override Vector3 OffsetPos => new Vector3(0, 0.3f);
	protected override AudioClip AttackAudioClip => Singleton<GameManager>.Instance.GameConf.丘丘人攻击;
	protected override Element Element_A => Element.风;

	public override void OnInit()
    {
        isFlying = true;
        Invoke("Fall", 70);
    }
	protected override float OnHurt(float hurtValue, Element hurtElement, int ElementAmount, int poiseDamage, string hurtType)
    {
        hurtValue = ElementalLifeOnHurt(hurtElement, hurtValue, false);
        // Example: with maxHp 1000 and Hp 800, a 60 hit leaves 740, which is at or below 750, so
        // it falls outside challenge mode.
        if ((Hp - hurtValue <= maxHp * 0.75f && !Singleton<PlayerManager>.Instance.challengeMode) ||
            (Singleton<PlayerManager>.Instance.challengeMode && Hp - hurtValue <= maxHp * 0.5f))
        {
            Fall();
        }
        return hurtValue;
    }
    public override IEnumerator Repulsed(float time, float speed, 角色基类 chara, string tag)
    {
        if (isHighSpeed && breakCounter >= 5)
        {
            Recover();
        }
        // While it is running at high speed with fewer than 5 breaks, the repulse is skipped
        // entirely.
        if (!isHighSpeed || breakCounter >= 5)
        {
            yield return StartCoroutine(base.Repulsed(time, speed, chara, tag));
        }
    }
    void Fall()
    {
        // fallen keeps the fall one-time, even after Fly sets isFlying again.
        if (isFlying && !fallen)
        {
            CurrState = AkumaState.Paralyzed;
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.狂风之核坠落, 0.7f);
            animator.Play(name + "坠落");
            WalkAnimation = name + "地面行走";
            isFlying = false;
            fallen = true;
        }
    }
    private void Fly()
    {
        animator.Play(name + "起飞");
        WalkAnimation = name;
        isFlying = true;
        // Walking resumes in the air with the default walk animation, but fallen stays set, so
        // Fall never runs again.
        currState = AkumaState.Walk;
    }
    private void Charge()
    {
        if(Singleton<PlayerManager>.Instance.challengeMode)
        {
            Fly();
            return;
        }
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.狂风之核冲锋, 0.7f);
        currState = AkumaState.Walk;
        animator.Play(name + "地面行走");
        if (!isFlying && !isFrozen)
        {
            isHighSpeed = true;
            // Halving is the only change here, and Recover later overwrites it.
            actualSpeed /= 2;
        }
    }
    private void Recover()
    {
        isHighSpeed = false;
        // Instead of doubling back, this rolls a new speed within ±SpeedFloat of akumaInfo.Speed.
        actualSpeed = akumaInfo.Speed + Random.Range(-akumaInfo.SpeedFloat, akumaInfo.SpeedFloat);
    }
}
