/*
 * Configures a charged-bow character by supplying its attack numbers, fire charge sounds, light
 * and arrow prefabs and offsets to the base class through overridden properties, and adds a burst
 * ability. The burst picks one target position: the enemy found for its own row, or a fixed point
 * at x 6 if none is found. It then spawns 120 pooled falling arrows over about 3.6 seconds, each
 * starting at height 15 near that position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class 安柏_侦察骑士 : 蓄力弓角色基类
{
    public int 普攻伤害;
    public float 普攻蓄力时间;
    public float 普攻间隔;

    protected override float 普通攻击蓄力时间 => 普攻蓄力时间;

    protected override float 普通攻击间隔 => 普攻间隔;

    protected override int 普通攻击伤害 => 普攻伤害;

    protected override AudioClip 蓄力音效 => Singleton<GameManager>.Instance.GameConf.火元素箭蓄力;

    protected override AudioClip 蓄力音效2倍速 => Singleton<GameManager>.Instance.GameConf.火元素箭蓄力2倍速;

    protected override Vector3 BulletOffPos => new Vector3(0, -0.18f);

    protected override Vector3 LightOffPos => new Vector3(0.35f, -0.13f);

    protected override string LightStr => "火光";

    protected override GameObject ChargeLight => Singleton<GameManager>.Instance.GameConf.火光;

    protected override string ArrowStr => "火元素箭";

    protected override GameObject Arrow => Singleton<GameManager>.Instance.GameConf.火元素箭;

    protected override bool FlyFirst => false;

    protected override void SKL_Q()
    {
        StartCoroutine(Shoot_Q());
    }

    IEnumerator Shoot_Q()
    {
        // The row comes from the current grid's y; a null result means no target and is handled
        // just below.
        魔物基类 魔物 = 魔物管理器.Instance.GetAkuma(魔物管理器.Instance.akumas, (int)CurrGrid.Point.y, transform.position, true, true, true);
        Vector3 targetPos;
        if (魔物 == null)
        {
            // Without a target, the volley falls at x 6 on this character's own height.
            targetPos = new Vector3(6, transform.position.y);
        }
        else
        {
            targetPos = 魔物.transform.position;
        }
        // The grid is looked up once, so every arrow gets the same row index even though their x
        // positions are scattered.
        网格 targetGrid = 网格管理器.Instance.GetGridByWorldPos(targetPos);
        for (int i = 0; i < 120; i++)
        {
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.射击, 0.4f);
            下落火元素箭 火元素箭 = Singleton<ObjectPoolManager>.Instance.GetObject("下落火元素箭", Singleton<GameManager>.Instance.GameConf.下落火元素箭).GetComponent<下落火元素箭>();
            火元素箭.targetPos_ = targetPos;
            // Each arrow starts at height 15 with an x offset drawn from -2 to 2 around the
            // target, e.g. target x 3 gives starts between 1 and 5; the point passed after it lies
            // one unit straight below the start.
            Vector3 position = new Vector3(targetPos.x + Random.Range(-2f, 2f), 15f);
            火元素箭.Init(普通攻击伤害, position, 800, (int)targetGrid.Point.y, false, position + Vector3.down, this, null);
            // With 0.03 s between arrows, 120 arrows take about 3.6 seconds.
            yield return new WaitForSeconds(0.03f);
        }
    }
}
