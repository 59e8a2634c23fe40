/*
 * An enemy Element.物理 projectile with a poise damage of 5 that plays the 丘丘人攻击 sound and returns
 * to the pool on hitting a 角色基类.
 */
using UnityEngine;

public class 遗迹守卫的导弹 : 子弹基类
{
    protected override Element Element => Element.物理;
    protected override int elementAmount => 1;
    protected override int poiseDamage => 5;

    protected override void OnHitChar(角色基类 character)
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.丘丘人攻击, 0.5f);
        GoToPool();
    }
}
