/*
 * An Element.风 projectile that returns to the pool on any 魔物基类 or shield hit, with no sound or
 * effect.
 */
using UnityEngine;

public class 砂糖的风灵 : 子弹基类
{
    protected override Element Element => Element.风;
    protected override int elementAmount => 1;
    protected override int poiseDamage => 1;

    protected override void OnHitAkuma(魔物基类 akuma)
    {
        GoToPool();
    }

    protected override void OnHitShield(盾牌基类 shield)
    {
        GoToPool();
    }
}
