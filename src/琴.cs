/*
 * Runs a melee character with two repeating timers started at placement. One makes a sword slash
 * every 普攻间隔 seconds when a ground target is in range; the other polls every 0.01 s and fires the
 * skill once timer_E reaches the cooldown. Update advances timer_E every frame, regardless of
 * level state. The skill spawns an effect in front of the character and gives characters within
 * 2.2 units a five-second buff, while the burst spawns a field effect at its position.
 */
using UnityEngine;

public class 琴 : 角色基类
{
    public float 普攻间隔;
    public int 普攻伤害;
    public int E伤害;
    public int Q伤害;
    public int E冷却;
    public 挥砍范围 Detectors;

    protected override void OnInitForPlace()
    {
        // The skill first fires a full cooldown after placement.
        timer_E = 0;
        InvokeRepeating("Attack", 0.5f, 普攻间隔);
        // Polling every 0.01 s fires the skill within about one step of the cooldown ending,
        // provided a ground target is in range.
        InvokeRepeating("SKL_E", 0.50f, 0.01f);
    }

    private void Update()
    {
        timer_E += Time.deltaTime;
    }

    void Attack()
    {
        if (Singleton<LevelManager>.Instance.CurrLVState != LevelState.Fight)
        {
            return;
        }
        // 置灰状态持续进行
        if (isFrozen || dazed || isHiding)
        {
            return;
        }
        if (!Detectors.CheckAkumaOrShield(false))
        {
            return;
        }
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.单手剑击中, 0.5f);
        单手剑挥砍特效 单手剑挥砍动画 = Singleton<ObjectPoolManager>.Instance.GetObject("单手剑挥砍特效", Singleton<GameManager>.Instance.GameConf.单手剑挥砍特效).GetComponent<单手剑挥砍特效>();
        单手剑挥砍动画.Init(transform.position, "character", this, null, 普攻伤害, 1, 1);
    }

    void SKL_E()
    {
        if (Singleton<LevelManager>.Instance.CurrLVState != LevelState.Fight)
        {
            return;
        }
        if (!Detectors.CheckAkumaOrShield(false))
        {
            return;
        }
        if (isFrozen || dazed || isHiding)
        {
            return;
        }
        float actE = E冷却;
        // While the 迟滞之水 buff is listed, the cooldown doubles, e.g. 8 becomes 16.
        if (Buff管理器.Instance.buffList.Contains("迟滞之水"))
        {
            actE *= 2;
        }
        // timer_E resets only when the skill fires, so time spent without a target still counts
        // toward the cooldown.
        if (timer_E >= actE)
        {
            timer_E = 0;
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.琴E, 1f);
            琴E特效 ef = Singleton<ObjectPoolManager>.Instance.GetObject("琴E特效", Singleton<GameManager>.Instance.GameConf.琴E特效).GetComponent<琴E特效>();
            // The effect spawns 0.95 units to the right of the character.
            ef.Init(transform.position + new Vector3(0.95f, 0), "character", this, null, E伤害, 1, 3);
            RangeTreat();
        }
    }

    public void RangeTreat()
    {
        foreach (角色基类 ch in 角色管理器.Instance.GetChars(transform.position, 2.2f))
        {
            ch.ApplyBuff("琴风压剑", 5);
        }
    }

    protected override void SKL_Q()
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.琴Q, 1f);
        琴Q特效 ef = Singleton<ObjectPoolManager>.Instance.GetObject("琴Q特效", Singleton<GameManager>.Instance.GameConf.琴Q特效).GetComponent<琴Q特效>();
        ef.Init(transform.position, "character", this, null, Q伤害, 3, 999);
    }
}
