/*
 * Ruin guard. Two Counter increments within 3 seconds paralyse it and cut DefBonus by 0.5. Recover
 * undoes the cut and sets protecting for 10 seconds. A windmill attack is armed on a timer, waits
 * until the guard is in the Attack state, runs for 10 seconds and then re-arms itself. In
 * challenge mode it also aims one missile 30 seconds after init. Its OnHurt returns damage
 * unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FToolBox;
using DG.Tweening;

public class 遗迹守卫 : 遗迹守卫基类
{
    public GameObject weakness;
    int counter;
    public bool protecting;
    public int 大风车伤害;
	public int 导弹伤害;

	bool windmilling;
    private 网格 targetGrid;
    /// <summary>
    /// Setting 1 schedules a reset in 3 s, and reaching 2 paralyses the guard and resets the count
    /// to 0. Example: increments 2 s apart paralyse it, but 4 s apart they do not, since the count
    /// was already back at 0.
    /// </summary>
    public int Counter
    {
        get => counter;
        set
        {
            counter = value;
            if (counter >= 2)
            {
                Paralyze();
            }
            if(counter == 1)
            {
                Invoke("ResetCounter", 3);
            }
        }
    }
    /// <summary>
    /// This does not call base.OnInit, so it sets the resistances itself.
    /// </summary>
    public override void OnInit()
    {
        repulseResistanceProportion = 0.8f;
        freezeResistance = 0.8f;
        if (Singleton<PlayerManager>.Instance.challengeMode)
        {
            Invoke("Windmill", 20);
            Invoke("StartAimAnimation", 30);
        }
        else
        {
            Invoke("Windmill", 40);
        }
    }
    void Paralyze()
    {
        // Resetting first runs the setter with 0, which neither paralyses nor schedules a reset.
        Counter = 0;
        animator.Play(name + "瘫痪");
        CurrState = AkumaState.Paralyzed;
        // Recover adds the same 0.5 back, so each paralysis needs exactly one Recover to keep
        // DefBonus balanced.
        DefBonus -= 0.5f;
    }
    void ResetCounter()
    {
        Counter = 0;
    }
    public void Recover()
    {
        protecting = true;
        CurrState = AkumaState.Walk;
        DefBonus += 0.5f;
		Invoke("ResetProtection", 10);
	}
    void ResetProtection()
    {
        protecting = false;
    }
    void Windmill()
    {
        StartCoroutine(DoWindmill());
    }
    IEnumerator DoWindmill()
    {
        AttackAnimation = name + "大风车";
        // This polls once a second until the guard is in the Attack state.
        while (CurrState != AkumaState.Attack)
        {
            yield return new WaitForSeconds(1);
        }
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.遗迹守卫大风车, 0.7f);
		animator.Play(AttackAnimation);
        windmilling = true;
		Invoke("WindwillCancel", 10);
	}
    public void WindwillCancel()
    {
       windmilling = false;
       AttackAnimation = name + "攻击";
       if (Singleton<PlayerManager>.Instance.challengeMode)
       {
          Invoke("Windmill", 30);
       }
       else
       {
          Invoke("Windmill", 40);
       }
    }
    public void WindWillAtk()
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.遗迹守卫攻击, 0.7f);
        Singleton<ObjectPoolManager>.Instance.GetObject("大风车特效", Singleton<GameManager>.Instance.GameConf.大风车特效).GetComponent<大风车特效>().Init(transform.position, "akuma", null, this,
        大风车伤害);
	}
    private void StartAimAnimation()
    {
        if (isFrozen)
        {
            return;
        }
        if (windmilling)
        {
            return;
        }
        // Unlike the slimes, the guard can also aim from the Attack state.
        if (CurrState != AkumaState.Walk && CurrState != AkumaState.Attack)
        {
            return;
        }

        targetGrid = 网格管理器.Instance.GetThisLineGridByWorldPos(transform.position, (int)CurrGrid.Point.y);
        if (targetGrid != null)
        {
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.遗迹守卫导弹, 0.7f);
            CurrState = AkumaState.Aim;
        }
    }
    private void Shoot()
    {
        遗迹守卫的导弹 b = Singleton<ObjectPoolManager>.Instance.GetObject(Singleton<GameManager>.Instance.GameConf.遗迹守卫的导弹.name, Singleton<GameManager>.Instance.GameConf.遗迹守卫的导弹.gameObject).GetComponent<遗迹守卫的导弹>();
        // targetGrid must have been set by StartAimAnimation, and it is cleared after the shot.
        Vector3 targetPos = targetGrid.Position + new Vector3(0.1f, 0);
        b.Init(导弹伤害, weakness.transform.position, -500, (int)CurrGrid.Point.y, true, targetPos, null, this, false, "usual", true);
        targetGrid = null;
    }
    protected override float OnHurt(float hurtValue, Element hurtElement, int elementAmount, int poiseDamage, string hurtType)
    {
        return hurtValue;
    }
}
