/*
 * Effect whose element comes from the public field; amount 1, poise 1.
 */
using UnityEngine;

public class 扩散特效 : 效果物体基类
{
    public Element element;
    protected override Element Element => element;
    protected override int ElementAmount => 1;
    protected override int PoiseDamage => 1;
}
