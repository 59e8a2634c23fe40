/*
 * An enemy Element.火 projectile with poise damage 1 that plays the 史莱姆攻击 sound at 0.7 volume and
 * returns to the pool on hitting a 角色基类.
 */
using UnityEngine;

public class 大型火史莱姆的火球 : 子弹基类
{
    protected override Element Element => Element.火;
    protected override int elementAmount => 1;
    protected override int poiseDamage => 1;

    protected override void OnHitChar(角色基类 character)
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.史莱姆攻击, 0.7f);
        GoToPool();
    }
}
