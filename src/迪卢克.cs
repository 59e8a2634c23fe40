/*
 * Runs a melee attacker that swings on a fixed repeat while timer_E counts up every frame. When a
 * swing finds a target and timer_E is past the cooldown, the swing is replaced by the next of
 * three E stages. counter_E moves through the stages 0, 1 and 2, and only the third stage resets
 * timer_E, so all three stages come out on consecutive swings that find a target. The burst spawns
 * a wide effect that can also hit airborne enemies.
 */
using UnityEngine;

public class 迪卢克 : 角色基类
{
    public float 普攻间隔;

    public int 普攻伤害;

    public int E1伤害;
    public int E2伤害;
    public int E3伤害;

    public float E冷却;

    public int Q伤害;

    private int attackNum = 0;

    public 挥砍范围 Detectors;

    protected override void OnInitForPlace()
    {
        attackNum = 0;
        timer_E = 0;

        // Attack runs every 普攻间隔 seconds, starting 0.5 seconds after placement, and the checks
        // inside decide whether it does anything.
        InvokeRepeating("Attack", 0.5f, 普攻间隔);
    }

    private void Update()
    {
        // The timer keeps counting while the character is frozen, dazed, hiding or outside a
        // fight, so E can be ready on the first swing that follows.
        timer_E += Time.deltaTime;
    }

    void Attack()
    {
        if(Singleton<LevelManager>.Instance.CurrLVState != LevelState.Fight)
        {
            return;
        }

        if(isFrozen || dazed || isHiding)
        {
            return;
        }

        if(Detectors.CheckAkumaOrShield(false))
        {
            attackNum++;
            float cooldown = E冷却;
            // For example, with E冷却 5 and 迟滞之水 active the cooldown is 10, and timer_E must be
            // strictly above 10 before the next E stage plays.
            if (Buff管理器.Instance.buffList.Contains("迟滞之水")) cooldown *= 2;
            if (timer_E > cooldown)
            {
                SKL_E(attackNum);
            }
            else
            {
                Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.双手剑击中, 0.7f);
                Singleton<ObjectPoolManager>.Instance.GetObject("双手剑挥砍特效", Singleton<GameManager>.Instance.GameConf.双手剑挥砍特效).GetComponent<双手剑挥砍特效>().Init(
                   transform.position + new Vector3(-0.8f, 0),
                   "character",
                   this,
                   null, atk: 普攻伤害,
                   hurtlineNum: 1,
                   maxAtn: 3);
            }
        }
    }

    void SKL_E(int num)
    {
        // counter_E is not reset in OnInitForPlace, so it picks up at whatever stage it held
        // before.
        switch (counter_E)
        {
            case 0:

                Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.迪卢克E, 0.8f);

                迪卢克E特效 e1 = Singleton<ObjectPoolManager>.Instance.GetObject("迪卢克E1特效", Singleton<GameManager>.Instance.GameConf.迪卢克E1特效).GetComponent<迪卢克E特效>();

                e1.Init(
                    transform.position + new Vector3(0.45f, 0),
                    "character",
                    this,
                    null, atk: E1伤害,
                    hurtlineNum: 1,
                    maxAtn: 999);
                e1.canHurtAir = true;

                counter_E = 1;
                break;
            case 1:

                Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.迪卢克E, 0.8f);

                迪卢克E特效 e2 = Singleton<ObjectPoolManager>.Instance.GetObject("迪卢克E2特效", Singleton<GameManager>.Instance.GameConf.迪卢克E2特效).GetComponent<迪卢克E特效>();
                e2.Init(
                    transform.position + new Vector3(0.96f, 0),
                    "character",
                    this,
                    null, atk: E2伤害,
                    hurtlineNum: 3,
                    maxAtn: 999);
                e2.canHurtAir = true;

                counter_E = 2;
                break;
            case 2:

                Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.迪卢克E3, 0.8f);

                迪卢克E特效 e3 = Singleton<ObjectPoolManager>.Instance.GetObject("迪卢克E3特效", Singleton<GameManager>.Instance.GameConf.迪卢克E3特效).GetComponent<迪卢克E特效>();
                e3.Init(
                    transform.position + new Vector3(0.86f, 0.34f),
                    "character",
                    this,
                    null, atk: E3伤害,
                    hurtlineNum: 1,
                    maxAtn: 999);
                e3.canHurtAir = true;

                // Resetting the timer only after the third stage keeps it above the cooldown for
                // stages one and two, so the whole sequence plays out before the next wait.
                counter_E = 0;
                timer_E = 0;

                break;
        }
    }

    protected override void SKL_Q()
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.迪卢克Q);

        迪卢克Q特效 q = Singleton<ObjectPoolManager>.Instance.GetObject("迪卢克Q特效", Singleton<GameManager>.Instance.GameConf.迪卢克Q特效).GetComponent<迪卢克Q特效>();
        q.Init(
            transform.position,
            "character",
            this,
            null, atk: Q伤害,
            hurtlineNum: 3,
            maxAtn: 999);
        // The flag is set after Init, so the airborne targets are enabled on this effect once it
        // has already been placed.
        q.canHurtAir = true;

    }
}
