/*
 * Piercing wind effect that takes on an element from the first monster that carries one. When it
 * hits a monster with fire, water, ice or electro, it switches its local element and sprite, and
 * each later monster hit takes an extra hit at half attack in that element. Every monster hit also
 * gets break, knockback and, with constellation level 2 or more, defense reduction. One elemental
 * orb is spawned on the first monster hit. The base-class damage stays wind through the Element
 * property.
 */
using UnityEngine;

public class 风主E特效: 子弹基类
{
    Element element;
    bool produceBall;

    public Sprite 风;
    public Sprite 火;
    public Sprite 水;
    public Sprite 雷;
    public Sprite 冰;
    protected override Element Element => Element.风;
    protected override int elementAmount => 2;
    protected override int poiseDamage => 1;

    void Start()
    {
        // Setting isThroughout keeps the base class from stopping the effect at the first monster.
        isThroughout = true;
        element = Element.风;
        produceBall = false;
        GetComponent<SpriteRenderer>().sprite = 风;
    }
    protected override void OnHitAkuma(魔物基类 akuma)
    {
        akuma.AddBreak(2,character);
        // At constellation level 4 or more, the second knockback value doubles from 0.3 to 0.6.
        if (BagManager.Instance.currConstellation.TryGetValue("四方之风的记忆", out int value) && value >= 4)
        {
            akuma.BeRepulsed(0.5f, 0.6f, character, "风主E");
        }
        else
        {
            akuma.BeRepulsed(0.5f, 0.3f, character, "风主E");
        }
        // The element is absorbed only while the effect is still wind, and the monster that causes
        // the switch gets no extra hit.
        if (element == Element.风)
        {
            // The checks go in the order fire, water, ice, electro, so a monster carrying both
            // water and fire turns the effect to fire.
            if (akuma.ElementOnBody.Contains(Element.火))
            {
                element = Element.火;
                GetComponent<SpriteRenderer>().sprite = 火;
            }
            else if (akuma.ElementOnBody.Contains(Element.水))
            {
                element = Element.水;
                GetComponent<SpriteRenderer>().sprite = 水;
            }
            else if (akuma.ElementOnBody.Contains(Element.冰))
            {
                element = Element.冰;
                GetComponent<SpriteRenderer>().sprite = 冰;
            }
            else if (akuma.ElementOnBody.Contains(Element.雷))
            {
                element = Element.雷;
                GetComponent<SpriteRenderer>().sprite = 雷;
            }
        }
        else
        {
            (float hurtValue, bool crit) = 伤害计算器.Instance.HurtAkuma(atk / 2, element, 2, character, akuma, hurtType);
            string htp = hurtType;
            if (crit)
                htp += "暴击";
            元素反应管理器.Instance.ElementalReactions(element, 2, 1, akuma, character);
            akuma.Hurt(hurtValue, element, 2, 1, htp);
        }

        if (BagManager.Instance.currConstellation.TryGetValue("四方之风的记忆", out value)&&value>=2)
        {
            // After an element has been absorbed, both wind and that element get the same
            // reduction call.
            akuma.StartElementDefDown(Element.风, 0.2f, 7);
            if (element != Element.风)
                akuma.StartElementDefDown(element, 0.2f, 7);
        }
        // produceBall limits each effect instance to one orb.
        if (!produceBall)
        {
            Singleton<ObjectPoolManager>.Instance.GetObject(GameManager.Instance.GameConf.元素晶球.name, GameManager.Instance.GameConf.元素晶球).GetComponent<元素晶球>().Init(transform.position, 3);
            produceBall = true;
        }
    }
    /// <summary>
    /// Shields take only the base wind damage, with no absorption, break, knockback or orb.
    /// </summary>
    protected override void OnHitShield(盾牌基类 shield)
    {

    }
}
