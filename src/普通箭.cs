/*
 * An Element.物理 arrow with poise damage 1. It plays a hit sound and returns to the pool on hitting
 * a 魔物基类, and returns without a sound on hitting a shield.
 */
using UnityEngine;

public class 普通箭 : 子弹基类
{
    protected override Element Element => Element.物理;
    protected override int elementAmount => 1;
    protected override int poiseDamage => 1;

    protected override void OnHitAkuma(魔物基类 akuma)
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.普通箭命中, 0.6f);
        GoToPool();
    }

    protected override void OnHitShield(盾牌基类 shield)
    {
        GoToPool();
    }
}
