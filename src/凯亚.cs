/*
 * Once placed, checks at a fixed interval, during a fight only, for an enemy or shield in its
 * slash range. A hit uses the E skill if its timer has passed the cooldown; otherwise it does a
 * normal slash. Update advances the E timer every frame, even outside a fight, and only firing E
 * sets it back to zero. SKL_Q spawns the burst effect in the same way, with Q伤害.
 */
using UnityEngine;
public class 凯亚 : 角色基类
{
    public float 普攻间隔;
    public int 普攻伤害;
    public int E伤害;
    public float E冷却;
    public int Q伤害;
    int attackNum;
    public 挥砍范围 Detectors;
    protected override void OnInitForPlace()
    {
        attackNum = 0;
        // InvokeRepeating reads the interval once at placement, so later changes to 普攻间隔 have no
        // effect.
        InvokeRepeating("Attack", 0.5f, 普攻间隔);
    }

    private void Update()
    {
        timer_E += Time.deltaTime;
    }
    void Attack()
    {
        if (LevelManager.Instance.CurrLVState != LevelState.Fight)
        {
            return;
        }
        if (isFrozen || dazed || isHiding)
            return;//眩晕冰冻中不做任何处理
        if (Detectors.CheckAkumaOrShield())
        {
            attackNum++;
            float cooldown = E冷却;
            // Example: with E冷却 6 and the 迟滞之水 buff active, E needs timer_E above 12.
            if(Buff管理器.Instance.buffList.Contains("迟滞之水"))
            {
                cooldown*=2;
            }
            if (timer_E > cooldown)
            {
                timer_E = 0;
                attackNum = 0;
                SKL_E();
            }
            else
            {
                AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.单手剑击中, 0.5f);
                var sp = Singleton<ObjectPoolManager>.Instance.GetObject("单手剑挥砍特效", GameManager.Instance.GameConf.单手剑挥砍特效).GetComponent<单手剑挥砍特效>();
                sp.Init(transform.position, "character", this, null, 普攻伤害, 1, 1);
            }
        }
    }

    void SKL_E()
    {
        AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.凯亚E, 1f);
        var sp = Singleton<ObjectPoolManager>.Instance.GetObject("凯亚E特效", GameManager.Instance.GameConf.凯亚E特效).GetComponent<凯亚E特效>();
        sp.Init(transform.position, "character", this, null, E伤害, 1, 999);
    }

    protected override void SKL_Q()
    {
        AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.凯亚Q, 1f);
        var sp = Singleton<ObjectPoolManager>.Instance.GetObject("凯亚Q特效", GameManager.Instance.GameConf.凯亚Q特效).GetComponent<凯亚Q特效>();
        sp.Init(transform.position, "character", this, null, Q伤害, 3, 999);
    }
}
