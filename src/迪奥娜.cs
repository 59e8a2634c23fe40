/*
 * Provides the charged-bow base class with this character's timings, damage, sounds, offsets and
 * pooled arrow and light assets through overrides. The burst aims a pooled bullet at a monster
 * found in the character's own grid row, or at a fixed point on that row when none is found.
 */
using UnityEngine;

public class 迪奥娜 : 蓄力弓角色基类
{
    public int 普攻伤害;
    public float 普攻蓄力时间;
    public float 普攻间隔;

    public int Q伤害;

    protected override float 普通攻击蓄力时间 => 普攻蓄力时间;

    protected override float 普通攻击间隔 => 普攻间隔;

    protected override int 普通攻击伤害 => 普攻伤害;

    protected override AudioClip 蓄力音效 => Singleton<GameManager>.Instance.GameConf.冰元素箭蓄力;

    protected override AudioClip 蓄力音效2倍速 => Singleton<GameManager>.Instance.GameConf.冰元素箭蓄力2倍速;

    protected override Vector3 BulletOffPos => new Vector3(0, -0.18f);

    protected override Vector3 LightOffPos => new Vector3(0.35f, -0.13f);

    protected override string LightStr => "冰光";

    protected override GameObject ChargeLight => Singleton<GameManager>.Instance.GameConf.冰光;

    protected override string ArrowStr => "冰元素箭";

    protected override GameObject Arrow => Singleton<GameManager>.Instance.GameConf.冰元素箭;

    protected override bool FlyFirst => true;

    protected override void SKL_Q()
    {
        // CurrGrid is read here and again below, so the burst expects the character to be standing
        // on a grid cell.
        魔物基类 akuma = 魔物管理器.Instance.GetAkuma(魔物管理器.Instance.akumas, (int)CurrGrid.Point.y, transform.position, true, true, true, false);

        Vector3 targetPos;
        if (akuma == null)
        {
            // With no target, the bullet heads to x = 6 at the character's own height, so it still
            // travels along its row.
            targetPos = new Vector3(6, transform.position.y);
        }
        else
        {
            targetPos = akuma.transform.position;
        }

        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.迪奥娜Q);

        Singleton<ObjectPoolManager>.Instance.GetObject("迪奥娜Q子弹", Singleton<GameManager>.Instance.GameConf.迪奥娜Q子弹).GetComponent<迪奥娜Q子弹>().
            Init(Q伤害, transform.position, 500, (int)CurrGrid.Point.y, true, targetPos, this, null);
    }
}
