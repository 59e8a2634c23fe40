/*
 * Slash effect whose element comes from the public field; amount 1, poise 10.
 */
using UnityEngine;

public class 双手剑挥砍特效 : 效果物体基类
{
    public Element element;
    protected override Element Element => element;
    protected override int ElementAmount => 1;
    protected override int PoiseDamage => 10;
    protected override float OnHurtAkuma(float hv, 魔物基类 akuma)
    {
        if (character == null)
        {
            Destroy();
        }
        else if (akuma.Hp > akuma.maxHp * 0.5f && character.name.Contains("迪卢克"))
        {
            // An owner named 迪卢克 deals 15% more to targets above half max Hp, e.g. 100 becomes
            // 115.
            hv *= 1.15f;
        }
        return hv;
    }
}
