/*
 * Straight shooter that fires the 雷箭丘丘人的雷箭 prefab, with inspector damage and charge time and the
 * shared 射手丘丘人 shot sound.
 */
using UnityEngine;

public class 雷箭丘丘人:丘丘人射手基类
{
    public int 箭伤害;
    public int 蓄力时间;
    protected override int ATK => 箭伤害;

    protected override 子弹基类 Arrow { get => Singleton<GameManager>.Instance.GameConf.雷箭丘丘人的雷箭.GetComponent<子弹基类>(); }
    protected override float ChargeTime => 蓄力时间;
    protected override AudioClip ShootAudio { get => Singleton<GameManager>.Instance.GameConf.射手丘丘人发射; }

    protected override bool ArrowParabolic => false;
}
