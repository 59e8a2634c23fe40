/*
 * Parabolic thrower whose shot is the 爆弹丘丘人的火史莱姆 prefab. It has no shot sound, so the base skips
 * playback.
 */
using UnityEngine;

public class 爆弹丘丘人 : 丘丘人射手基类
{
    public int 箭伤害;
    public int 蓄力时间;
    protected override int ATK => 箭伤害;

    protected override 子弹基类 Arrow { get => Singleton<GameManager>.Instance.GameConf.爆弹丘丘人的火史莱姆.GetComponent<子弹基类>(); }
    protected override float ChargeTime => 蓄力时间;
    protected override AudioClip ShootAudio { get => null; }

    protected override bool ArrowParabolic => true;
}
