/*
 * Fires a pooled lightning-ball projectile at a chosen monster in the character's own row on a
 * fixed repeat, and casts an area effect for the Q skill. Each tick checks the fight state, the
 * crowd-control flags and whether a target exists before it plays audio or takes a pooled object.
 */
using UnityEngine;

public class 丽莎 : 角色基类
{
    public float 普攻间隔;
    public int 普攻伤害;
    public int Q伤害;
    private Vector3 createArrowOffsetPos = new Vector3(0f, 0f);

    protected override void OnInitForPlace()
    {
        // The first shot comes after 0.5 seconds, and the period is read only here, so changing
        // 普攻间隔 later does not change the firing rate.
        InvokeRepeating("Shoot", 0.5f, 普攻间隔);
    }

    void Shoot()
    {
        if (LevelManager.Instance.CurrLVState != LevelState.Fight)
        {
            return;
        }
        if (isFrozen || dazed || isHiding)
            return;//眩晕冰冻中不做任何处理
        // The row index is the grid point's y truncated to int, and the same value goes to the
        // projectile so its row filter matches.
        var akumas = 魔物管理器.Instance.GetAkumas((int)CurrGrid.Point.y, transform.position, 100f, true, true, false);
        if (akumas.Count == 0)
            return;
        var akuma = 魔物管理器.Instance.GetAkuma(akumas, (int)CurrGrid.Point.y, transform.position, true,true,false,false);
        if (akuma == null)
            return;
        AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.丽莎A, 0.8f);
        丽莎的球形闪电 arrow = Singleton<ObjectPoolManager>.Instance.GetObject("丽莎的球形闪电", GameManager.Instance.GameConf.丽莎的球形闪电).GetComponent<丽莎的球形闪电>();
        // Speed 300 with isParabolic false gives a straight shot toward the target's position at
        // firing time, and the null monster argument keeps the shot on the side that hits
        // monsters.
        arrow.Init(普攻伤害, transform.position + createArrowOffsetPos,300f, (int)CurrGrid.Point.y, false, akuma.transform.position, this, null);
    }

    protected override void SKL_Q()
    {
        AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.丽莎Q, 1f);
        var sp = Singleton<ObjectPoolManager>.Instance.GetObject("丽莎Q特效", GameManager.Instance.GameConf.丽莎Q特效).GetComponent<丽莎Q特效>();
        sp.Init(transform.position, "character", this, null, Q伤害,3, 3);
        // This is set after Init, so flying monsters are also hit by the Q effect.
        sp.canHurtAir = true;
    }
}
