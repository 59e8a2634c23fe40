/*
 * Wooden-shield 丘丘暴徒 whose shield takes hits through OnHurtShield. A 火 hit multiplies its damage
 * by the element amount. If 火 is already on the shield, it also starts a burn that deals half the
 * owner's max HP every 0.8 s. The burn lasts until the shield breaks or gets 水, 冰 or 冻结. In
 * challenge mode, a burn that breaks the shield raises the owner's attack and attack speed once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FToolBox;
using DG.Tweening;
using System;

public class 木盾丘丘暴徒 : 丘丘暴徒基类
{
    public Sprite shield;
    public Sprite shieldBurn;
    private bool isBurning; // 燃烧中的盾不再叠加燃烧
    public GameObject redEyeEf;

    protected override Element Element_A => Element.物理;

    public override void OnInit_()
    {
        redEyeEf.SetActive(false);
        // Example: maxHp 100 gives a 300 HP shield, or 600 in challenge mode.
        var sMaxHp = maxHp * 3;
        if (Singleton<PlayerManager>.Instance.challengeMode)
        {
            sMaxHp *= 2;
        }
        Shield.Init(sMaxHp);
        Shield.GetComponent<SpriteRenderer>().sprite = shield;
    }

    public override void OnHurtShield(float hurtValue, Element hurtElement = Element.物理, int elementAmount = 1, int poiseDamage = 1, string hurtType = "usual")
    {
        StartColorEF(0.2f, Shield.GetComponent<SpriteRenderer>());
        if (hurtElement == Element.火)
        {
            if (Shield.ElementOnBody.Contains(Element.火) && !isBurning)
            {
                StartCoroutine(BurnShield()); 
            }
            // Example: a 火 hit of 20 with elementAmount 3 deals 60 to the shield.
            hurtValue *= elementAmount;
        }
        else if (hurtType.Contains("usual"))
        {
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.木盾格挡, 0.5f);
        }
        Shield.OnHurt(hurtValue, hurtElement, elementAmount, poiseDamage);
    }
    IEnumerator BurnShield()
    {
        // Set for the whole loop, so further 火 hits cannot start a second burn while one is
        // running.
        isBurning = true;
        Shield.GetComponent<SpriteRenderer>().sprite = shieldBurn;
        while(Shield.Hp > 0)
        {
            yield return new WaitForSeconds(0.8f);
            if (!Shield.ElementOnBody.Contains(Element.水) && !Shield.ElementOnBody.Contains(Element.冰) && !Shield.ElementOnBody.Contains(Element.冻结))
            {
                Shield.OnHurt(maxHp/2, Element.火, 1, 1);
            }
            else
            {
                Shield.GetComponent<SpriteRenderer>().sprite = shield;
                break;
            }
        }
        isBurning = false;
        // The redEyeEf check stops the 1.6x attack and the speed change from stacking if a later
        // burn also ends on a broken shield.
        if(Shield.Hp <= 0 && Singleton<PlayerManager>.Instance.challengeMode && !redEyeEf.activeInHierarchy)
        {
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.木盾丘丘暴徒破盾, 0.7f);
            redEyeEf.SetActive(true);
            actualATK *= 1.6f;
            atkSpeed = 1.5f;
            actualSpeed /= 1.5f;
        }
    }
}
