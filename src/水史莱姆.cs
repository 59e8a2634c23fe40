/*
 * Water slime. The base class puts 水 on its body, and it takes damage through ElementalLifeOnHurt.
 */
using UnityEngine;
using FToolBox;
using DG.Tweening;
using TMPro;
using Newtonsoft.Json.Linq;

public class 水史莱姆 : 史莱姆基类
{
    protected override Element Element_A => Element.水;

    public override float OnHurt_(float hurtValue, Element hurtElement, int ElementAmount, int poiseDamage, string hurtType)
    {
        hurtValue = ElementalLifeOnHurt(hurtElement, hurtValue);
        return hurtValue;
    }
}
