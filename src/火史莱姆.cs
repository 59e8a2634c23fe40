/*
 * Small fire slime. It uses the same pyro counter rules as the large one, but with 4 charges and a
 * 10 second relight. Water removes twice the element amount and 雷, 冰, 风 or 岩 remove it once. At
 * zero it shows NotBurn, drops 火 from its body and ignores 火 damage until relit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FToolBox;

public class 火史莱姆 : 史莱姆基类
{
    public Sprite Burn;
    public Sprite NotBurn;

    private int pyroAmount;

    protected override Element Element_A => Element.火;

    public int PyroAmount
    {
        get => pyroAmount;
        set
        {
            // Any value at or below zero clamps to 0 and starts another relight coroutine. That is
            // why OnHurt_ only decrements while the counter is positive.
            pyroAmount = value;
            if (pyroAmount <= 0)
            {
                sps[0].sprite = NotBurn;
                pyroAmount = 0;
                StartCoroutine(WaitToPyroAgain());
            }
            else
            {
                sps[0].sprite = Burn;
            }
        }
    }

    public override void OnInit_()
    {
        PyroAmount = 4;
    }
    public override float OnHurt_(float hurtValue, Element hurtElement, int elementAmount, int poiseDamage, string hurtType)
    {
        if (PyroAmount > 0 && elementAmount > 0)
        {
            if (hurtElement == Element.水)
            {
                // Example: at 4 charges, a water hit of amount 2 subtracts 4 and puts the fire out
                // at once.
                PyroAmount -= 2 * elementAmount;
            }
            if (hurtElement == Element.雷 || hurtElement == Element.冰 || hurtElement == Element.风 || hurtElement == Element.岩)
            {
                PyroAmount -= elementAmount;
            }
        }
        if(PyroAmount > 0)
        {
            hurtValue = ElementalLifeOnHurt(hurtElement, hurtValue);
        }
        else
        {
            if(ElementOnBody.Contains(Element.火))
            {
                ElementOnBody.Remove(Element.火);
            }
            if(hurtElement == Element.火 && hurtValue > 0)
            {
                hurtValue = 0;
                元素反应文字管理器.Instance.ShowText("免疫", transform.position);
            }
        }
        return hurtValue;
    }
    IEnumerator WaitToPyroAgain()
    {
        yield return new WaitForSeconds(10);
        PyroAmount = 4;
        // This puts back the 火 that OnHurt_ removed when the counter reached zero.
        AddElement(Element.火);
    }
}
