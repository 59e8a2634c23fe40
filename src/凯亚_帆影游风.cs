/*
 * Runs a melee character that casts an E effect whenever its detector finds a monster or shield,
 * casts a large Q effect, and gives itself a shield when HP falls to 200 or below, at most once
 * per 60 seconds. The attack rate is fixed at placement and doubled while a named buff is active.
 */
using UnityEngine;
public class 凯亚_帆影游风 : 角色基类
{
    public float 普攻间隔;
    public int E伤害;
    public int Q伤害;
    public 挥砍范围 Detectors;

    bool canCreateShield=true;
    protected override void OnInitForPlace()
    {
        float cooldown = 普攻间隔;
        if (Buff管理器.Instance.buffList.Contains("迟滞之水"))
        {
            // With the buff, an interval of 1.5 becomes 3 seconds between attacks. The value is
            // read only here.
            cooldown *= 2;
        }
        InvokeRepeating("Attack", 0.5f, cooldown);
    }

    void CreateShield()
    {
        if (!canCreateShield)
            return;
        // The flag is cleared before anything else, so repeated HP updates below 200 create at
        // most one shield until the 60-second reset.
        canCreateShield = false;
        // The shield visual is pooled and attached only if no child with that name exists, so
        // re-arming does not stack visuals.
        if(transform.Find("凯亚sp的护盾")== null)
        {
            光效 sp = Singleton<ObjectPoolManager>.Instance.GetObject("凯亚sp的护盾", GameManager.Instance.GameConf.凯亚sp的护盾).GetComponent<光效>();
            sp.Init(transform.position, "character", this, null, 0, 1, 999);
            sp.transform.SetParent(transform);
        }
        SetShield("凯亚sp的护盾", 1000f, false, 0f, int.MaxValue);
        Invoke(nameof(ReSetcanCreateShield), 60);
    }
    void ReSetcanCreateShield()
    {
        canCreateShield = true;
    }
    void Attack()
    {
        if (LevelManager.Instance.CurrLVState != LevelState.Fight)
        {
            return;
        }
        if (isFrozen || dazed || isHiding)
            return;//眩晕冰冻中不做任何处理
        if (Detectors.CheckAkumaOrShield() == false)
            return;
            SKL_E();
    }

    void SKL_E()
    {
        AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.凯亚E, 0.5f);
        var sp = Singleton<ObjectPoolManager>.Instance.GetObject("凯亚spE特效", GameManager.Instance.GameConf.凯亚spE特效).GetComponent<凯亚E特效>();
        sp.Init(transform.position, "character", this, null, E伤害, 1, 5);
    }

    protected override void SKL_Q()
    {
        AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.凯亚Q, 1f);
        var sp = Singleton<ObjectPoolManager>.Instance.GetObject("凯亚spQ特效", GameManager.Instance.GameConf.凯亚spQ特效).GetComponent<凯亚Q特效>();
        sp.Init(transform.position, "character", this, null, Q伤害, 3, 999);
    }

    protected override void HpUpdateEvent()
    {
        // Every HP update that leaves Hp at or below 200 tries to make a shield, and
        // canCreateShield decides whether it goes through.
        if(Hp<= 200f)
        {
            CreateShield();
        }
    }
}
