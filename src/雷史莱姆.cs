/*
 * Electro slime. The base class puts 雷 on its body, and it takes damage through
 * ElementalLifeOnHurt.
 */
using UnityEngine;

public class 雷史莱姆 : 史莱姆基类
{
    protected override Element Element_A => Element.雷;
    public override float OnHurt_(float hurtValue, Element hurtElement, int ElementAmount, int poiseDamage, string hurtType)
    {
        hurtValue = ElementalLifeOnHurt(hurtElement, hurtValue);
        return hurtValue;
    }
}
