/*
 * An enemy Element.火 projectile with poise damage 1 that plays the 火元素箭命中 sound at 0.5 volume and
 * returns to the pool on hitting a 角色基类.
 */
using UnityEngine;

public class 火箭丘丘人的火箭 : 子弹基类
{
    protected override Element Element => Element.火;
    protected override int elementAmount => 1;
    protected override int poiseDamage => 1;

    protected override void OnHitChar(角色基类 character)
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.火元素箭命中, 0.5f);
        GoToPool();
    }
}
