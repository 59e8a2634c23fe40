/*
 * Wind slime. It flies, has repulse resistance 1.2, gets no element on its body from the base, and
 * takes damage through ElementalLifeOnHurt.
 */
using UnityEngine;

public class 风史莱姆 : 史莱姆基类
{
    protected override Element Element_A => Element.风;
    public override float OnHurt_(float hurtValue, Element hurtElement, int ElementAmount, int poiseDamage, string hurtType)
    {
        hurtValue = ElementalLifeOnHurt(hurtElement, hurtValue);
        return hurtValue;
    }

    public override void OnInit_()
    {
        repulseResistanceProportion = 1.2f;
        isFlying = true;
    }
}
