/*
 * Charged-bow characters cycle ChargeState from 0 to 1 to 2 in Charge, to 3 in Shoot, then to 4 in
 * CancelCharge, which schedules the return to 0 after the attack interval. A 0.1 s CheckShoot poll
 * restarts charging at state 0 and fires once the state is 2 and an enemy is in the row.
 * Subclasses supply timing, damage, sounds, offsets and pooled prefabs through the abstract
 * properties.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//所有使用蓄力弓的角色的基类
public abstract class 蓄力弓角色基类 : 角色基类
{
    //shoot结束后累计减少的韧性伤害
    protected int CumulativePoiseDamage;

    //0准备，1开始蓄力，2蓄力成功，3射出，4取消
    protected int ChargeState;

    private Coroutine chargeCoroutine;

    //所有使用蓄力弓的角色都要填写的属性
    protected abstract float 普通攻击蓄力时间 { get; }
    protected abstract float 普通攻击间隔 { get; }
    protected abstract int 普通攻击伤害 { get; }
    protected abstract AudioClip 蓄力音效 { get; }
    protected abstract AudioClip 蓄力音效2倍速 { get; }
    protected abstract Vector3 BulletOffPos { get; }
    protected abstract Vector3 LightOffPos { get; }
    protected abstract string LightStr { get; }
    protected abstract GameObject ChargeLight { get; }
    protected abstract string ArrowStr { get; }
    protected abstract GameObject Arrow { get; }

    //绝缘异化，先飞再地面，如果没有就地面
    protected abstract bool FlyFirst { get; }

    protected override void OnInitForPlace()
    {
        ChargeState = 0;

        chargeCoroutine = StartCoroutine(Charge());
        //每隔0.1s进行一次判断是否射击
        InvokeRepeating("CheckShoot", 0.1f, 0.1f);
    }

    IEnumerator Charge() {
        CumulativePoiseDamage = 0;
        ChargeState = 1;

        // The charge sound is matched to game speed; at any time scale other than 1 or 2 no sound
        // plays.
        if (Time.timeScale == 1)
        {
            AudioManager.Instance.PlayEFAudio(蓄力音效, 0.5f);
        }
        else if (Time.timeScale == 2)
        {
            AudioManager.Instance.PlayEFAudio(蓄力音效2倍速, 0.5f);
        }
       
        yield return new WaitForSeconds(普通攻击蓄力时间);
        ChargeState = 2;

        // 实例化蓄力光效
        var light = ObjectPoolManager.Instance.GetObject(LightStr, ChargeLight).GetComponent<光效>();
        light.Init(transform.position + LightOffPos, "character", this, null, 0, 1, 999, "usual");
        // Parenting the glow lets CancelCharge and OnDead find and destroy it.
        light.transform.SetParent(transform);
    }

    //蓄力状态被打断，取消协程
    private void CancelCharge(bool usual) {
        CumulativePoiseDamage = 0;
        if (chargeCoroutine != null)
            StopCoroutine(chargeCoroutine);
        ChargeState = 4;
        transform.GetComponentInChildren<光效>()?.Destroy();

        if (usual) {
            Invoke("ResetChargeState", 普通攻击间隔);
        }
    }

    //检查是否射击
    private void CheckShoot() {
        if (LevelManager.Instance.CurrLVState != LevelState.Fight)
            return;

        // StartCoroutine runs Charge up to its first yield, which sets ChargeState to 1, so this
        // loop body runs at most once per poll.
        while (!isFrozen && !dazed && !isHiding && ChargeState == 0) {
            chargeCoroutine = StartCoroutine(Charge());
        }

        // With no enemy within range 100 on this row, a charged shot is held at state 2 rather
        // than fired.
        if (魔物管理器.Instance.GetAkumas((int)CurrGrid.Point.y, transform.position, 100, true, true, true).Count == 0)
        {
            return;
        }

        if (ChargeState == 2)
        {
            StartCoroutine(Shoot());
        }
    }

    private void ResetChargeState()
    {
        ChargeState = 0;
    }

    //射击
    private IEnumerator Shoot() {
        // State 3 keeps later polls from starting a second Shoot during the 0.3 s windup.
        ChargeState = 3;

        yield return new WaitForSeconds(0.3f);

        var flyFirst = FlyFirst;
        var akuma = 魔物管理器.Instance.GetAkuma(魔物管理器.Instance.akumas, (int)CurrGrid.Point.y, transform.position, true, true, true, flyFirst);
        // Flying targets are tried first when FlyFirst is set, falling back to ground targets; the
        // flag actually used is passed on to justAir.
        if (FlyFirst && akuma == null) {
            flyFirst = false;
            akuma = 魔物管理器.Instance.GetAkuma(魔物管理器.Instance.akumas, (int)CurrGrid.Point.y, transform.position, true, true, true, false);
        }

        if (akuma == null) {
            // With no target, the charge is kept so a later poll can retry.
            ChargeState = 2;
            yield break;
        }

        AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.射击, 0.4f);

        var hurtPos = akuma.transform.position;
        var type = "usual";

        //弓箭特性：未瘫痪的遗迹守卫瞄准弱点
        if (akuma.TryGetComponent<遗迹守卫>(out var 守卫)
            && 守卫.CurrState != AkumaState.Paralyzed) {
            hurtPos = 守卫.weakness.transform.position;
            type += "弱点";
        }

        // Flying targets are aimed 0.5 higher, then every shot gets up to 0.2 of vertical jitter.
        if (akuma.isFlying)
            hurtPos.y += 0.5f;
        hurtPos.y += UnityEngine.Random.Range(-0.2f, 0.2f);

        var bullet = ObjectPoolManager.Instance.GetObject(ArrowStr, Arrow).GetComponent<子弹基类>();
        bullet.Init(普通攻击伤害, transform.position + BulletOffPos, 500, (int)CurrGrid.Point.y, false, hurtPos, this, null, true, type, true);
        bullet.justAir = flyFirst;//风弓特性

        // With an attack interval of 2, for example, the state returns to 0 two seconds after the
        // shot and the next poll within 0.1 s starts charging again.
        CancelCharge(true);
    }

    protected override void OnDead() {
        CumulativePoiseDamage = 0;
        if (chargeCoroutine != null)
            StopCoroutine(chargeCoroutine);
        ChargeState = 0;

        var light = transform.Find(LightStr);
        if (light != null)
            light.gameObject.GetComponent<光效>().Destroy();
    }

    /// <summary>
    /// Damage passes through unchanged and poise damage is not used here.
    /// </summary>
    protected override float OnHurt(float hurtValue, int poiseDamage) {
        //取消韧性累计造成的中断
        return hurtValue;
    }
}
