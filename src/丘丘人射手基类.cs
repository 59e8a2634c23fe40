/*
 * Drives ranged 丘丘人 through a three-step charge state. A repeating poll sets ChargeState to 1 to
 * start aiming once the enemy is left of StayX and a grid in its line is found. Setting
 * ChargeState to 2 fires the shot and then drops the state back to 0. Knockback is resisted while
 * aiming until breakCounter reaches a limit. Subclasses supply the projectile, damage, charge
 * time, sound and whether the shot is parabolic.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class 丘丘人射手基类 : 丘丘人基类
{
    protected abstract float ChargeTime { get; }
    protected abstract int ATK { get; }
    protected abstract 子弹基类 Arrow { get; }
    protected abstract AudioClip ShootAudio { get; }
    protected abstract bool ArrowParabolic { get; }

    protected override Element Element_A => Element.物理;

    /// <summary>
    /// This is the backing field of ChargeState. Writing it directly, as OnInit does, skips the
    /// setter's side effects.
    /// </summary>
    public int chargeState;

    public int ChargeState
    {
        get { return chargeState; }
        set
        {
            chargeState = value;
            // State 0 idles and clears breakCounter, state 1 starts aiming and clears
            // breakCounter, and state 2 shoots. Any other value is only stored.
            switch (chargeState)
            {
                case 0:
                    breakCounter = 0;
                    break;
                case 1:
                    breakCounter = 0;
                    CurrState = AkumaState.Aim;
                    // In challenge mode the animator speed is multiplied by 1.3 on each entry into
                    // state 1, so a speed of 1 becomes 1.3.
                    if (PlayerManager.Instance.challengeMode)
                    {
                        animator.speed *= 1.3f;
                    }

                    break;
                case 2:
                    Shoot();
                    break;
            }
        }
    }

    /// <summary>
    /// This is the projectile's spawn offset from the enemy. For parabolic shots, OnInit replaces
    /// both offsets.
    /// </summary>
    private Vector3 createArrowOffsetPos = new Vector3(-0.5f, -0.177f);
    private Vector3 LightOffPos = new Vector3(-0.66f, -0.177f);

    #region ///丘丘人射手基类函数

    /// <summary>
    /// This is the x position below which the enemy may start aiming. It is jittered per enemy,
    /// e.g. 7.5 + 0.1 = 7.6.
    /// </summary>
    float StayX;
    public override void OnInit()
    {
        StayX = 7.5f + UnityEngine.Random.Range(-0.2f, 0.2f);      

        if (ArrowParabolic)
        {
            createArrowOffsetPos = new Vector3(-0.32f, -0.22f);
            LightOffPos = new Vector3(-0.32f, -0.22f);
        }


        chargeState = 0;

        // Polls every 0.01 s after a 0.1 s delay.
        InvokeRepeating("CheckShoot", 0.1f, 0.01f);
    }

    private void CheckShoot()
    {
        if (LevelManager.Instance.CurrLVState != LevelState.Fight)
        {
            return;
        }
        if (CurrState == AkumaState.Walk || CurrState == AkumaState.Aim)
        {
            // Frozen enemies, and enemies still right of StayX, neither start nor cancel aiming.
            if (!isFrozen && transform.position.x < StayX)
            {
                //判断是不是在警戒范围
                if (网格管理器.Instance.GetThisLineGridByWorldPos(transform.position, (int)CurrGrid.Point.y,false) != null)
                {
                    // Starts aiming once; setting it on every poll would clear breakCounter each time.
                    if (CurrState != AkumaState.Aim)
                    {
                        ChargeState = 1;
                    }
                }
                else
                {
                    // With no target in the line, an aiming enemy whose charge has not started
                    // goes back to walking.
                    if (CurrState == AkumaState.Aim && ChargeState == 0)
                    {
                        CurrState = AkumaState.Walk;
                    }
                }
            }
        }
    }

    private IEnumerator Charge()
    {
        breakCounter = 0;

        CurrState = AkumaState.Aim;

        yield return new WaitForSeconds(ChargeTime);
    }

    public override IEnumerator Repulsed(float time, float speed, 角色基类 chara,string tag)
    {
        // Once breakCounter reaches this limit, an aiming enemy can be knocked back. Challenge
        // mode raises the limit from 2 to 5.
        int breakLimit = 2;

        if (PlayerManager.Instance.challengeMode)
        {
            breakLimit = 5;
        }

        if (CurrState != AkumaState.Aim || breakCounter >= breakLimit)
        {
            // The knockback breaks the aim, which would otherwise block it.
            RecoverToWalk();
            yield return StartCoroutine(base.Repulsed(time, speed, chara,tag));
        }
    }

    private void Shoot()
    {
        //音效
        if (ShootAudio != null)
        {
            Singleton<AudioManager>.Instance.PlayEFAudio(ShootAudio,1f);
        }

        // In challenge mode, a straight shot has a 50% chance, Range(0,100) below 50, of becoming
        // a spread.
        if (UnityEngine.Random.Range(0,100)<50 && PlayerManager.Instance.challengeMode && ArrowParabolic == false)
        {
            // i takes -1.2, 0 and 1.2, which gives three arrows aimed 5 units left with different
            // vertical offsets.
            for (float i = -1.2f; i <= 1.2f; i += 1.2f)
            {
                子弹基类 箭 = ObjectPoolManager.Instance.GetObject(Arrow.name, Arrow.gameObject).GetComponent<子弹基类>();
                Vector3 targetPosOff = new Vector3(transform.position.x - 5, transform.position.y + i);
                箭.Init(ATK, transform.position + createArrowOffsetPos, -500, (int)CurrGrid.Point.y, ArrowParabolic, targetPosOff, null, this, false, "usual", false);
            }
        }
        else
        {
            子弹基类 箭 = ObjectPoolManager.Instance.GetObject(Arrow.name, Arrow.gameObject).GetComponent<子弹基类>();
            Vector3 targetPosOff = new Vector3(transform.position.x - 5, transform.position.y);
            // A parabolic shot targets the grid found in its line, 0.3 right of that grid's
            // Position. If no grid is found, it keeps the point 5 units left.
            if (ArrowParabolic == true)
            {
                网格 网格 = 网格管理器.Instance.GetThisLineGridByWorldPos(transform.position, (int)CurrGrid.Point.y, false);
                if (网格!=null)
                {
                    targetPosOff = 网格.Position + new Vector3(0.3f,0);
                }
            }
            箭.Init(ATK, transform.position + createArrowOffsetPos, -500, (int)CurrGrid.Point.y, ArrowParabolic, targetPosOff, null, this);
        }

        // Returns to state 0 after firing, which also clears breakCounter.
        ChargeState = 0;
    }

    protected override void OnDead_()
    {
        // Resets the charge state to 0 on death.
        Recover();
    }
    #endregion
    #region ///方法

    public void Recover()
    {
        ChargeState = 0;
    }

    #endregion
}
