/*
 * 物理 effect with element amount 1 and poise damage 5.
 */
using UnityEngine;
using DG.Tweening;

public class 大风车特效 : 效果物体基类
{
    protected override Element Element => Element.物理;
    protected override int ElementAmount => 1;
    protected override int PoiseDamage => 5;
}
