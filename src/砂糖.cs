/*
 * Runs a ranged character that, every 普攻间隔 seconds during a fight, looks up enemies in its row and
 * fires a pooled spirit projectile at the chosen one. Each firing raises attackNum; once the count
 * passes the threshold, the shot is replaced by the skill and the count restarts. The skill is a
 * field at the target's position that also hits flying enemies. The burst targets an enemy chosen
 * from all enemies, or a fixed point at x 6, and spawns a field there.
 */
using System.Collections.Generic;
using UnityEngine;

public class 砂糖 : 角色基类
{
    private Vector3 createArrowOffsetPos = new Vector3(0, 0);
    public float 普攻间隔;
    public int 普攻伤害;
    public int E伤害;
    public int Q伤害;
    private int attackNum;

    protected override void OnInitForPlace()
    {
        attackNum = 0;
        InvokeRepeating("Shoot", 0.50f, 普攻间隔);
    }

    void Shoot()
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
        List<魔物基类> enemies = 魔物管理器.Instance.GetAkumas((int)CurrGrid.Point.y, transform.position, 100, true, true, false);
        // An empty enemy list, or no target chosen from it, ends the shot before attackNum is
        // counted.
        if (enemies.Count == 0)
        {
            return;
        }
        魔物基类 targetAkuma = 魔物管理器.Instance.GetAkuma(enemies, (int)CurrGrid.Point.y, transform.position, true, true, false);
        if (targetAkuma == null)
        {
            return;
        }
        attackNum++;
        float actE = 5;
        if (Buff管理器.Instance.buffList.Contains("迟滞之水"))
        {
            actE *= 2;
        }
        // With a threshold of 5, the sixth counted shot becomes the skill; with 迟滞之水 the threshold
        // is 10, so the eleventh does.
        if (attackNum > actE)
        {
            attackNum = 0;

            SKL_E(targetAkuma.transform.position);
            // The skill replaces the normal shot for this tick.
            return;
        }
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.砂糖A, 0.8f);
        砂糖的风灵 spirit = Singleton<ObjectPoolManager>.Instance.GetObject("砂糖的风灵", Singleton<GameManager>.Instance.GameConf.砂糖的风灵).GetComponent<砂糖的风灵>();
        // The spirit is given the target's position at the moment of firing.
        spirit.Init(普攻伤害, transform.position + createArrowOffsetPos, 500, (int)CurrGrid.Point.y, false, targetAkuma.transform.position, this, null);
    }

    void SKL_E(Vector3 targetPos)
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.砂糖E, 1);
        砂糖E特效 ef = Singleton<ObjectPoolManager>.Instance.GetObject("砂糖E特效", Singleton<GameManager>.Instance.GameConf.砂糖E特效).GetComponent<砂糖E特效>();
        ef.Init(targetPos, "character", this, null, E伤害, 3, 5);
        ef.canHurtAir = true;
    }

    protected override void SKL_Q()
    {
        魔物基类 targetAkuma = 魔物管理器.Instance.GetAkuma(魔物管理器.Instance.akumas, (int)CurrGrid.Point.y, transform.position, true, true, true);

        Vector3 targetPos;
        if (targetAkuma == null)
        {
            // Without a target, the burst lands at x 6 on this character's height.
            targetPos = new Vector3(6, transform.position.y);
        }
        else
        {
            targetPos = targetAkuma.transform.position;
        }

        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.砂糖Q, 1);
        砂糖Q特效 ef = Singleton<ObjectPoolManager>.Instance.GetObject("砂糖Q特效", Singleton<GameManager>.Instance.GameConf.砂糖Q特效).GetComponent<砂糖Q特效>();
        ef.Init(targetPos, "character", this, null, Q伤害, 3, 999);
        ef.canHurtAir = true;
    }
}
