/*
 * Holds the names of the buffs chosen for a run and turns them into effects. These are one-off
 * bonuses when a level enters Prepare, scaled card cost and cooldown, and timed heal or damage
 * ticks during the fight. Update runs the ticks only in the 关卡 scene while LevelManager is in
 * Fight. OnPrepare resets fightTime and the three timers, so each level's timing starts from zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 本局已选择的Buff：一局是连续进行的关卡，离开关卡场景（回到大厅、地图等）时清空
/// </summary>
public class Buff管理器 : Singleton<Buff管理器>
{
    public List<string> buffList = new List<string>();
    //本关开战后的时间与各周期效果的计时
    private float fightTime, bloodTimer, leftTimer, rightTimer;

    protected override void Awake()
    {
        base.Awake();
        if (Instance != this)
        {
            return;
        }
        // Runs on every scene load; any scene other than 关卡 ends the run and empties the list.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name != "关卡")
            {
                Instance.buffList.Clear();
            }
        };
    }

    /// <summary>
    /// 开局效果：原石迸发、初始源能
    /// </summary>
    public void OnPrepare()
    {
        fightTime = bloodTimer = leftTimer = rightTimer = 0;
        PlayerManager player = Singleton<PlayerManager>.Instance;
        if (buffList.Contains("原石迸发"))
        {
            player.PrimogemNum += 350;
        }
        if (buffList.Contains("初始源能"))
        {
            player.ChargingValue += 50;
        }
    }

    /// <summary>
    /// 速战速决、费半功倍下角色卡片的费用
    /// </summary>
    public int Cost(int primogem)
    {
        // The two buffs multiply: a 100-primogem card costs 200 with 速战速决, 50 with 费半功倍, and 100
        // with both. The cast truncates, so 15 with 费半功倍 gives 7.
        float rate = (buffList.Contains("速战速决") ? 2f : 1f) * (buffList.Contains("费半功倍") ? 0.5f : 1f);
        return (int)(primogem * rate);
    }

    /// <summary>
    /// 速战速决、费半功倍下角色卡片的冷却
    /// </summary>
    public float CD(float cd)
    {
        // With both buffs, a 20 s cooldown becomes 20 × 0.25 × 2 = 10 s.
        return cd * (buffList.Contains("速战速决") ? 0.25f : 1f) * (buffList.Contains("费半功倍") ? 2f : 1f);
    }

    /// <summary>
    /// 战斗中的周期效果：血债血偿（前4分钟每2秒回复1%生命上限，其后每2秒损失1%），
    /// 右支左绌（最左两列每秒损失5%，其余每5秒回复1%）；对角色与魔物都生效
    /// </summary>
    private void Update()
    {
        if (buffList.Count == 0 || SceneManager.GetActiveScene().name != "关卡" || Singleton<LevelManager>.Instance.CurrLVState != LevelState.Fight)
        {
            return;
        }
        fightTime += Time.deltaTime;
        if (buffList.Contains("血债血偿") && Tick(ref bloodTimer, 2f))
        {
            // Ticks every 2 s and heals while fightTime is at most 240 s, then deals damage
            // instead.
            Units(fightTime <= 240 ? 0.01f : -0.01f, x => true);
        }
        if (buffList.Contains("右支左绌"))
        {
            if (Tick(ref leftTimer, 1f))
            {
                // Grid columns 0 and 1 are the two leftmost.
                Units(-0.05f, x => x <= 1);
            }
            if (Tick(ref rightTimer, 5f))
            {
                Units(0.01f, x => x > 1);
            }
        }
    }

    /// <summary>
    /// Subtracting the interval instead of zeroing keeps leftover time: a 2.5 s total against a 2 s
    /// interval leaves 0.5 s. At most one tick fires per frame.
    /// </summary>
    private static bool Tick(ref float timer, float interval)
    {
        timer += Time.deltaTime;
        if (timer < interval)
        {
            return false;
        }
        timer -= interval;
        return true;
    }

    // 所在列符合条件的角色与魔物按生命上限的比例回复（rate>0）或损失生命
    private static void Units(float rate, Func<float, bool> column)
    {
        // Iterates over copies, so the loop is unaffected if the unit lists change while healing
        // or damaging.
        foreach (角色基类 chara in 角色管理器.Instance.characters.ToArray())
        {
            Change(chara.CurrGrid, chara.actMaxHp * rate, column, chara.Treat, chara.HpRelease);
        }
        foreach (魔物基类 akuma in 魔物管理器.Instance.akumas.ToArray())
        {
            Change(akuma.CurrGrid, akuma.maxHp * rate, column, akuma.Treat, akuma.HpRelease);
        }
    }

    private static void Change(网格 grid, float amount, Func<float, bool> column, Action<float> treat, Action<float> release)
    {
        // Units without a grid are skipped.
        if (grid == null || !column(grid.Point.x))
        {
            return;
        }
        if (amount > 0)
        {
            treat(amount);
        }
        else
        {
            release(-amount);
        }
    }
}
