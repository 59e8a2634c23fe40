/*
 * 冰 effect: amount 1, poise 6, default hit handling.
 */
using UnityEngine;

public class 凯亚Q特效 : 效果物体基类
{
    protected override Element Element => Element.冰;
    protected override int ElementAmount => 1;
    protected override int PoiseDamage => 6;


}
