/*
 * Light-only effect with default element, zero element amount and zero poise damage.
 */
using UnityEngine;
/// <summary>
/// 仅用于做光效的物体
/// </summary>
public class 光效 : 效果物体基类
{
    protected override Element Element => default(Element);
    protected override int ElementAmount => 0;
    protected override int PoiseDamage => 0;
}
