/*
 * Runs a melee attacker whose coroutine swings every 普攻间隔 seconds while in a fight, not disabled
 * and with a target in reach. Every second swing, or every third under 迟滞之水, becomes an E stage
 * picked from the swing count. The last stage resets the count, shortens the swing interval for a
 * while and raises fire damage. The interval is restored by restarting the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class 迪卢克_殷红终夜 : 角色基类
{
    public float 普攻间隔;
    public int 普攻伤害;
    public int E1伤害;
    public int E2伤害;
    public int E3伤害;
    public int Q伤害;

    private int attackNum = 0;
    public 挥砍范围 Detectors;
    private float originalAttackInterval; // 用于存储原始普攻间隔
    private Coroutine attackCoroutine; // 用于管理攻击的协程

    protected override void OnInitForPlace()
    {
        attackNum = 0;
        originalAttackInterval = 普攻间隔; // 存储原始攻击间隔
        StartAttackCoroutine();
    }

    /// <summary>
    /// Stopping the old loop before starting a new one keeps only one attack loop running, and the
    /// new interval takes effect at once instead of after the old wait ends.
    /// </summary>
    private void StartAttackCoroutine()
    {
        if (attackCoroutine != null)
        {
            StopCoroutine(attackCoroutine);
        }
        attackCoroutine = StartCoroutine(AttackCoroutine());
    }

    private IEnumerator AttackCoroutine()
    {
        while (true)
        {
            // The wait comes before the checks, so the first swing happens one full interval after
            // placement or after any restart.
            yield return new WaitForSeconds(普攻间隔);

            if (Singleton<LevelManager>.Instance.CurrLVState == LevelState.Fight && !isFrozen && !dazed && !isHiding && Detectors.CheckAkumaOrShield(false))
            {
                PerformAttack();
            }
        }
    }

    private void PerformAttack()
    {
        float E = 2;
        if (Buff管理器.Instance.buffList.Contains("迟滞之水")) E = 3;
        attackNum++;
        // attackNum is converted to float for the modulo; with no buff, swings 2, 4 and 6 become E
        // and the rest are normal swings.
        if (attackNum % E == 0)
        {
            SKL_E();
        }
        else
        {
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.双手剑击中, 0.5f);
            Singleton<ObjectPoolManager>.Instance.GetObject("双手剑挥砍特效_火", Singleton<GameManager>.Instance.GameConf.双手剑挥砍特效_火).GetComponent<双手剑挥砍特效>().Init(
                transform.position, "character", this, null, atk: 普攻伤害, hurtlineNum: 1, maxAtn: 3);
        }
    }

    private void SKL_E()
    {
        // With 迟滞之水 the skill comes every third attack, so 3, 6 and 9 take the stages of 2, 4 and 6.
        switch (Buff管理器.Instance.buffList.Contains("迟滞之水") ? attackNum * 2 / 3 : attackNum)
        {
            case 2:
                Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.迪卢克E, 0.8f);
                迪卢克E特效 spe1 = Singleton<ObjectPoolManager>.Instance.GetObject("迪卢克spE1特效", Singleton<GameManager>.Instance.GameConf.迪卢克spE1特效).GetComponent<迪卢克E特效>();
                spe1.Init(
                    transform.position + new Vector3(0.45f, 0),
                    "character", this, null, atk: E1伤害, hurtlineNum: 1, maxAtn: 999);
                spe1.canHurtAir = true;
                break;
            case 4:
                Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.迪卢克E, 0.8f);
                迪卢克E特效 spe2 = Singleton<ObjectPoolManager>.Instance.GetObject("迪卢克spE2特效", Singleton<GameManager>.Instance.GameConf.迪卢克spE2特效).GetComponent<迪卢克E特效>();
                spe2.Init(
                    transform.position + new Vector3(0.96f, 0),
                    "character", this, null, atk: E2伤害, hurtlineNum: 3, maxAtn: 999);
                spe2.canHurtAir = true;
                break;
            case 6:
                Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.迪卢克E3, 0.8f);
                迪卢克E特效 spe3 = Singleton<ObjectPoolManager>.Instance.GetObject("迪卢克spE3特效", Singleton<GameManager>.Instance.GameConf.迪卢克spE3特效).GetComponent<迪卢克E特效>();
                spe3.Init(
                    transform.position + new Vector3(0.86f, 0.34f),
                    "character", this, null, atk: E3伤害, hurtlineNum: 1, maxAtn: 999);
                spe3.canHurtAir = true;
                // Putting the count back to zero starts a new cycle, so the next E stage is stage
                // one again.
                attackNum = 0;
                ApplyAttackSpeedBuff(0.3f, 6);
                StartCoroutine(ElementBonusUp(Element.火, 0.3f, 6));
                break;
        }
    }
    //殷红技能E减少攻击间隔
    public void ApplyAttackSpeedBuff(float speedMultiplier, float duration)
    {
        // For example, an original interval of 1.0 with 0.3 gives 0.7 seconds; any result under
        // 0.1 is raised to 0.1.
        普攻间隔 = originalAttackInterval * (1 - speedMultiplier);
        if (普攻间隔 < 0.1f)
        {
            普攻间隔 = 0.1f;
        }

        StartAttackCoroutine();
        // Once the duration is over, the interval goes back to the value saved at placement and
        // the loop restarts again, so that value takes effect at once.
        StartCoroutine(ResetAttackSpeedAfterDuration(duration));
    }

    private IEnumerator ResetAttackSpeedAfterDuration(float duration)
    {
        yield return new WaitForSeconds(duration);
        普攻间隔 = originalAttackInterval;
        StartAttackCoroutine();
    }

    protected override void SKL_Q()
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.迪卢克Q);
        迪卢克Q特效 q = Singleton<ObjectPoolManager>.Instance.GetObject("迪卢克spQ特效", Singleton<GameManager>.Instance.GameConf.迪卢克spQ特效).GetComponent<迪卢克Q特效>();
        q.Init(transform.position, "character", this, null, atk: Q伤害, hurtlineNum: 3, maxAtn: 999);
        q.canHurtAir = true;

        // Besides the burst effect, this runs AtkBonusUp with 0.5 and 10, which sits alongside the
        // fire bonus from E.
        StartCoroutine(AtkBonusUp(0.5f, 10));
    }
}
