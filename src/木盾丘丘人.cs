/*
 * 丘丘人 behind a shield worth twice its maxHp, doubled again in challenge mode. Element.火 hits scale
 * with the element amount and start a burn that damages the shield every 0.5 s until the shield
 * breaks or gains 水, 冰 or 冻结. Other usual hits play a block sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class 木盾丘丘人 : 丘丘人基类
{
    public Sprite shield;
    public Sprite shieldBurn;
    private bool isBurning; // 燃烧中的盾不再叠加燃烧

    protected override Element Element_A => Element.物理;

    public override void OnInit()
    {
        // For example, maxHp 100 gives a 200 shield, or 400 in challenge mode.
        float hp = maxHp * 2;

        if (PlayerManager.Instance.challengeMode)
        {
            hp *= 2f;
        }

        Shield.Init(hp);
        Shield.GetComponent<SpriteRenderer>().sprite = shield;
    }

    public override void OnHurtShield(float hurtValue, Element hurtElement = Element.物理, int elementAmount = 1, int poiseDamage = 1, string hurtType = "usual")
    {
        StartColorEF(0.2f, Shield.GetComponent<SpriteRenderer>());
        if (hurtElement == Element.火)
        {
            // Only one burn coroutine runs at a time; further 火 hits just deal their scaled
            // damage.
            if (!isBurning)
            {
                StartCoroutine(BurnShield());
            }
            hurtValue *= elementAmount;
        }
        //木盾音效
        else if(hurtType.Contains("usual"))
        {
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.木盾格挡, 0.5f);
        }
        Shield.OnHurt(hurtValue, hurtElement, elementAmount, poiseDamage);
    }

    IEnumerator BurnShield()
    {
        isBurning = true;
        Shield.GetComponent<SpriteRenderer>().sprite = shieldBurn;
        while (Shield.Hp > 0)
        {
            yield return new WaitForSeconds(0.5f);
            if (!Shield.ElementOnBody.Contains(Element.水) && !Shield.ElementOnBody.Contains(Element.冰) && !Shield.ElementOnBody.Contains(Element.冻结))
            {
                // Each tick deals half of maxHp, e.g. 50 for maxHp 100.
                Shield.OnHurt(maxHp / 2, Element.火, 1, 1);
            }
            else
            {
                // Any of these elements ends the burn and restores the normal sprite.
                Shield.GetComponent<SpriteRenderer>().sprite = shield;
                break;
            }
        }
        isBurning = false;
    }
}
