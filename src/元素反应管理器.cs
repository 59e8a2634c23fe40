/*
 * Applies an elemental hit to one target's carried elements and fires the matching reactions.
 * ElementalReactions stores the target (akuma, character or shield, picked by obj 0, 1 or 2) in
 * fields. It takes that target's ElementOnBody list by reference, so each Add and Remove here
 * changes the target's own list. The private helpers read those fields and act on the last target
 * passed in. Reactions show text, start effects or target coroutines and reset ElementTimer to 3,
 * while ElementLogoUpdate redraws a target's icons from a list.
 */
using System.Collections.Generic;
using UnityEngine;

public class 元素反应管理器 : MonoBehaviour
{
    public static 元素反应管理器 Instance;
    /// <summary>
    /// The 对敌 values serve obj 0 and 2 (shatter is scaled through HurtAkuma first). The 对我 values
    /// go to characters as they are.
    /// </summary>
    const int 碎冰对敌 = 400;
    const int 碎冰对我 = 40;
    const int 感电对敌 = 150;
    const int 感电对我 = 15;
    /// <summary>
    /// Each call overwrites these fields.
    /// </summary>
    private List<Element> elementsOnBody = new List<Element>();
    private 魔物基类 akuma;
    private 角色基类 character;
    private 盾牌基类 shield;
    private GameObject GameObject;
    const int 超载atk = 200;
    const int 超导atk = 200;
    const int 扩散atk = 100;
    int obj = 0;
    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Only the target chosen by obj needs to be non-null. poiseDamage matters only for shattering.
    /// </summary>
    public void ElementalReactions(Element hurtElement, int elementAmount, int poiseDamage, 魔物基类 akuma = null,角色基类 character=null,盾牌基类 shield=null,int obj=0)
    {
        this.akuma = akuma;
        this.character = character;
        this.shield = shield;
        int ElementTimer = 0;
        this.obj = obj;
        switch (obj)
        {
            case 0:
                elementsOnBody = akuma.ElementOnBody;
                ElementTimer = akuma.ElementTimer;
                GameObject = akuma.gameObject;
                break;
            case 1:
                elementsOnBody = character.ElementOnBody;
                ElementTimer = character.ElementTimer;
                GameObject = character.gameObject;
                break;
            case 2:
                elementsOnBody = shield.ElementOnBody;
                ElementTimer = shield.ElementTimer;
                GameObject = shield.gameObject;
                break;
        }

        // Shatter runs before the timer check, so a 岩 or heavy hit (poiseDamage 10 or more) on a
        // 冻结 target shatters even when no reaction follows. hurtType "碎冰" lacks "usual", so no
        // crit is rolled.
        if (hurtElement == Element.岩 || poiseDamage >= 10)
        {
            if (elementsOnBody.Contains(Element.冻结))
            {
                var hurtValue = 伤害计算器.Instance.HurtAkuma(碎冰对敌, Element.物理, 1, character, akuma, "碎冰");
                FrozenCancel();
               
                switch (obj)
                {
                    case 0:
                        akuma.Hurt(hurtValue.Item1, Element.物理, 1, 1, "碎冰");
                        break;
                    case 1:
                        character.Hurt(碎冰对我, Element.物理, 1, 1, "碎冰");
                        break;
                    case 2:
                        shield.OnHurt(hurtValue.Item1, Element.物理, 1, 1);
                        break;
                }
            }
        }

        // The hit spends elementAmount from the timer and stores the rest. Timer 3 with amount 1
        // leaves 2 and returns. Timer 1 with amount 2 stores −1 and continues. Amount 0 always
        // returns.
        ElementTimer -= elementAmount;
        ResetElementTimer(ElementTimer);

        if (ElementTimer > 0 || elementAmount == 0)
        {
            return;
        }

        // Each check reads the list after the earlier changes, so one reaction can prevent a later
        // one. Paths with no reaction (草, 岩, or 风 with nothing to swirl) leave the timer at 0 or
        // below, so the next hit with any amount reaches this switch.
        switch (hurtElement)
        {
            case Element.水:
                // 水 is added only to a target without 水, 火 or 燃烧; against fire it clears the fire
                // and is not kept. Example: [冰] + 水 → [冰, 水] → Frozen → [冻结].
                if (!elementsOnBody.Contains(Element.水) && !elementsOnBody.Contains(Element.火) && !elementsOnBody.Contains(Element.燃烧))
                {
                    elementsOnBody.Add(Element.水);
                }
                if (elementsOnBody.Contains(Element.火) && !elementsOnBody.Contains(Element.燃烧))
                {
                    elementsOnBody.Remove(Element.火);
                }
                if (elementsOnBody.Contains(Element.燃烧))
                {
                    elementsOnBody.Remove(Element.燃烧);
                }
                if (elementsOnBody.Contains(Element.冰))
                {
                    Frozen();
                }
                // Electro_Charged removes nothing, so [雷] + 水 stays [雷, 水].
                if (elementsOnBody.Contains(Element.雷))
                {
                    Electro_Charged();
                }
                break;
            case Element.火:
                // 火 clears 水, 冰 or 冻结 without staying. FrozenCancel runs on every 火 hit that
                // reaches this point. Example: [雷] + 火 → [雷, 火] → Overloaded → [].
                if (!elementsOnBody.Contains(Element.火) && !elementsOnBody.Contains(Element.水) && !elementsOnBody.Contains(Element.冰) && !elementsOnBody.Contains(Element.冻结))
                {
                    elementsOnBody.Add(Element.火);
                }
                if (elementsOnBody.Contains(Element.水))
                {
                    elementsOnBody.Remove(Element.水);
                }
                if (elementsOnBody.Contains(Element.冰) && !elementsOnBody.Contains(Element.冻结))
                {
                    elementsOnBody.Remove(Element.冰);
                }
                if (elementsOnBody.Contains(Element.冻结))
                {
                    elementsOnBody.Remove(Element.冻结);
                }
                FrozenCancel();
                if (elementsOnBody.Contains(Element.雷))
                {
                    Overloaded();
                }
                break;
            case Element.雷:
                // 雷 is always added first. Superconduct removes it again, so a 雷 hit on [冰] ends
                // as [].
                if (!elementsOnBody.Contains(Element.雷))
                {
                    elementsOnBody.Add(Element.雷);
                }
                if(elementsOnBody.Contains(Element.冻结))
                {
                    Superconduct();
                }
                if (elementsOnBody.Contains(Element.水))
                {
                    Electro_Charged();
                }
                if (elementsOnBody.Contains(Element.冰))
                {
                    Superconduct();
                }
                if (elementsOnBody.Contains(Element.火))
                {
                    Overloaded();
                }
                break;
            case Element.冰:
                // 冰 is kept only if no 冰, 火 or 燃烧 is present. Together with 水 it turns into 冻结.
                if (!elementsOnBody.Contains(Element.冰) && !elementsOnBody.Contains(Element.火) && !elementsOnBody.Contains(Element.燃烧))
                {
                    elementsOnBody.Add(Element.冰);
                }
                if (elementsOnBody.Contains(Element.火) && !elementsOnBody.Contains(Element.燃烧))
                {
                    elementsOnBody.Remove(Element.火);
                }
                if (elementsOnBody.Contains(Element.燃烧))
                {
                    elementsOnBody.Remove(Element.燃烧);
                }
                if (elementsOnBody.Contains(Element.水))
                {
                    Frozen();
                }
                if (elementsOnBody.Contains(Element.雷))
                {
                    Superconduct();
                }
                break;
            case Element.风:
                // Only the first match in the order 火, 水, 雷, 冰, 冻结 is swirled, so [水, 雷] keeps 雷.
                // 冻结 is swirled as 冰, which picks the 冰 effect.
                if (elementsOnBody.Contains(Element.火))
                {
                    Swirl(Element.火);
                }
                else if (elementsOnBody.Contains(Element.水))
                {
                    Swirl(Element.水);
                }
                else if (elementsOnBody.Contains(Element.雷))
                {
                    Swirl(Element.雷);
                }
                else if (elementsOnBody.Contains(Element.冰))
                {
                    Swirl(Element.冰);
                }
                else if (elementsOnBody.Contains(Element.冻结))
                {
                    Swirl(Element.冰);
                }
                break;
            case Element.草:
                if (!elementsOnBody.Contains(Element.草))
                {
                    elementsOnBody.Add(Element.草);
                }
                break;
            case Element.岩:
                break;

        }
    }
    /// <summary>
    /// With no argument this restores the full 3.
    /// </summary>
    void ResetElementTimer( int num=3)
    {

        switch (obj)
        {
            case 0:
                akuma.ElementTimer = num;
                break;
            case 1:
                character.ElementTimer = num;
                break;
            case 2:
                shield.ElementTimer = num;
                break;
        }
    }

    /// <summary>
    /// Returns hurtValue × multiple, for example 100 × 1.5 = 150, after updating the list, showing
    /// 蒸发 and resetting the timer.
    /// </summary>
    float Vaporize(float hurtValue, float multiple, List<Element> ElementOnBody)
    {
        if (ElementOnBody.Contains(Element.水))
        {
            ElementOnBody.Remove(Element.水);
        }
         
        if (ElementOnBody.Contains(Element.火) && !elementsOnBody.Contains(Element.燃烧))
        {
            ElementOnBody.Remove(Element.火);
        }
        if (ElementOnBody.Contains(Element.燃烧))
        {
            ElementOnBody.Remove(Element.燃烧);
        }
        元素反应文字管理器.Instance.ShowText("蒸发", GameObject.transform.position);
        var atk = hurtValue * multiple;
        ResetElementTimer();
        
        return atk;
    }

    float Melt(float hurtValue, float multiple, List<Element> ElementOnBody, 魔物基类 akuma=null, 角色基类 character = null, 盾牌基类 shield = null )
    {
        if (ElementOnBody.Contains(Element.冰) && !elementsOnBody.Contains(Element.冻结))
        {
            ElementOnBody.Remove(Element.冰);
        }
        if (ElementOnBody.Contains(Element.冻结))
        {
            ElementOnBody.Remove(Element.冻结);
        }
        FrozenCancel();
        if (ElementOnBody.Contains(Element.火) && !elementsOnBody.Contains(Element.燃烧))
        {
            ElementOnBody.Remove(Element.火);
        }
        if (ElementOnBody.Contains(Element.燃烧))
        {
            ElementOnBody.Remove(Element.燃烧);
        }
       switch (obj)
        {
            case 0:
                akuma.FrozenCancel();
                break;
            case 1:
                character.FrozenCancel();
                break;
            case 2:
                shield.FrozenCancel();
                break;
        }
        元素反应文字管理器.Instance.ShowText("融化", GameObject.transform.position);
        var atk = hurtValue * multiple;
        ResetElementTimer();
       
        return atk;
    }


    /// <summary>
    /// Swaps 水 and 冰 for a single 冻结. The target's Frozen coroutine runs on this manager, so it
    /// stops if this manager's object is disabled or destroyed.
    /// </summary>
    void Frozen()
    {
        if (elementsOnBody.Contains(Element.水))
        {
            elementsOnBody.Remove(Element.水);
        }
        if (elementsOnBody.Contains(Element.冰))
        {
            elementsOnBody.Remove(Element.冰);
        }
        if (!elementsOnBody.Contains(Element.冻结))
        {
            elementsOnBody.Add(Element.冻结);
        }
        switch (obj)
        {
            case 0:
                StartCoroutine(akuma.Frozen());
                break;
            case 1:
                StartCoroutine(character.Frozen());
                break;
            case 2:
                StartCoroutine(shield.Frozen());
                break;
        }
       
        元素反应文字管理器.Instance.ShowText("冻结", GameObject.transform.position);
        ResetElementTimer();
       
    }

    /// <summary>
    /// This only calls the target; the 冻结 entry in the list is untouched.
    /// </summary>
    void FrozenCancel()
    {
        switch (obj)
        {
            case 0:
                akuma.FrozenCancel();
                break;
            case 1:
                character.FrozenCancel();
                break;
            case 2:
                shield.FrozenCancel();
                break;
        }
    }

    /// <summary>
    /// Shields receive 感电对敌. Both 水 and 雷 stay on the list.
    /// </summary>
    void Electro_Charged()
    {
        switch (obj)
        {
            case 0:
                StartCoroutine(akuma.Electro_Charged(感电对敌));
                break;
            case 1:
                StartCoroutine(character.Electro_Charged(感电对我));
                break;
            case 2:
                StartCoroutine(shield.Electro_Charged(感电对敌));
                break;
        }
        元素反应文字管理器.Instance.ShowText("感电", GameObject.transform.position);
        ResetElementTimer();
  
    }

    /// <summary>
    /// Unlike Superconduct and Swirl, this passes the string "null" and no character or enemy
    /// reference to the pooled effect.
    /// </summary>
    void Overloaded()
    {
        if (elementsOnBody.Contains(Element.火) && !elementsOnBody.Contains(Element.燃烧))
        {
            elementsOnBody.Remove(Element.火);
        }
        if (elementsOnBody.Contains(Element.燃烧))
        {
            elementsOnBody.Remove(Element.燃烧);
        }
        if (elementsOnBody.Contains(Element.雷))
        {
            elementsOnBody.Remove(Element.雷);
        }

        Singleton<ObjectPoolManager>.Instance.GetObject("超载特效", Singleton<GameManager>.Instance.GameConf.超载特效).GetComponent<超载特效>().Init(GameObject.transform.position, "null", null, null, 超载atk, 3, 10, "超载");
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.超载);
        元素反应文字管理器.Instance.ShowText("超载", GameObject.transform.position);
        ResetElementTimer();
      
    }

    void Superconduct()
    {
        if (elementsOnBody.Contains(Element.冰) && !elementsOnBody.Contains(Element.冻结))
        {
            elementsOnBody.Remove(Element.冰);
        }
        if (elementsOnBody.Contains(Element.冻结))
        {
            elementsOnBody.Remove(Element.冻结);
        }
        FrozenCancel();
        if (elementsOnBody.Contains(Element.雷))
        {
            elementsOnBody.Remove(Element.雷);
        }

        var sc = Singleton<ObjectPoolManager>.Instance.GetObject("超导特效", Singleton<GameManager>.Instance.GameConf.超导特效).GetComponent<超导特效>();
        // Enemy and shield targets pass "character" with the enemy (or the shield's akuma). A
        // character target passes "akuma" with itself.
        switch (obj)
        {
            case 0:
                sc.Init(GameObject.transform.position, "character", null, GameObject.GetComponent<魔物基类>(), 超导atk, 3, 10, "超导");
                break;
            case 1:
                sc.Init(GameObject.transform.position, "akuma", GameObject.GetComponent<角色基类>(), null, 超导atk, 3, 10, "超导");
                break;
            case 2:
                sc.Init(GameObject.transform.position, "character", null, GameObject.GetComponent<盾牌基类>().akuma, 超导atk, 3, 10, "超导");
                break;
        }
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.超导);
        元素反应文字管理器.Instance.ShowText("超导", GameObject.transform.position);
        ResetElementTimer();
    }

    void Swirl(Element element)
    {
        GameObject 扩散特效 = null;
        if (elementsOnBody.Contains(element))
        {
            elementsOnBody.Remove(element);
        }
        switch(element)
        {
            case Element.火:
                扩散特效 = Singleton<GameManager>.Instance.GameConf.扩散火特效;
                break;
            case Element.水:
                扩散特效 = Singleton<GameManager>.Instance.GameConf.扩散水特效;
                break;
            case Element.雷:
                扩散特效 = Singleton<GameManager>.Instance.GameConf.扩散雷特效;
                break;
            case Element.冰:
                 扩散特效 = Singleton<GameManager>.Instance.GameConf.扩散冰特效;
                break;
        }
        // This local shadows the constant. With 琴风压剑 on the stored character and a non-character
        // target, FloorToInt(100 × 1.5) gives 150.
        int 扩散atk = 100;
        if(obj!=1&&character!=null)
        {
            if(character.buffs.ContainsKey("琴风压剑"))
            {
                扩散atk = Mathf.FloorToInt(扩散atk*1.5f);
            }
        }
        // The swirl effect is instantiated fresh, not taken from the pool.
        var sc = Instantiate(扩散特效).GetComponent<扩散特效>();
        switch (obj)
        {
            case 0:
                sc.Init(GameObject.transform.position, "character", null, GameObject.GetComponent<魔物基类>(), 扩散atk, 3, 10, "扩散");
                break;
            case 1:
                sc.Init(GameObject.transform.position, "akuma", GameObject.GetComponent<角色基类>(), null, 扩散atk, 3, 10, "扩散");
                break;
            case 2:
                sc.Init(GameObject.transform.position, "character", null, GameObject.GetComponent<盾牌基类>().akuma, 扩散atk, 3, 10, "扩散");
                break;
        }
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.扩散, 0.5f);
        元素反应文字管理器.Instance.ShowText("扩散", GameObject.transform.position);
        ResetElementTimer();
    }

    /// <summary>
    /// A null column does nothing. Destroy takes effect at the end of the frame, so the loop still
    /// visits every child, and the old icons vanish then.
    /// </summary>
    public void ElementLogoUpdate(GameObject ElementLogoColumn, List<Element> ElementOnBody)
    {
        if (ElementLogoColumn == null)
        {
            return;
        }
        foreach (Transform transform in ElementLogoColumn.transform)
        {
            Destroy(transform.gameObject);
        }
        if (ElementOnBody.Count == 0)
        {
            return;
        }
        var config = Singleton<GameManager>.Instance.GameConf;
        // State icons replace base ones: 燃烧 hides 火, 冻结 hides 水 and 冰, and 激化 hides 草. An empty
        // list leaves the row cleared.
        if(ElementOnBody.Contains(Element.火)&&!ElementOnBody.Contains(Element.燃烧))
        {
            Instantiate(config.火元素图标, ElementLogoColumn.transform);
        }
        if (ElementOnBody.Contains(Element.水) && !ElementOnBody.Contains(Element.冻结))
        {
            Instantiate(config.水元素图标, ElementLogoColumn.transform);
        }
        if (ElementOnBody.Contains(Element.冰) && !ElementOnBody.Contains(Element.冻结))
        {
            Instantiate(config.冰元素图标, ElementLogoColumn.transform);
        }
        if (ElementOnBody.Contains(Element.雷))
        {
            Instantiate(config.雷元素图标, ElementLogoColumn.transform);
        }
        if (ElementOnBody.Contains(Element.风))
        {
            Instantiate(config.风元素图标, ElementLogoColumn.transform);
        }
        if (ElementOnBody.Contains(Element.岩))
        {
            Instantiate(config.岩元素图标, ElementLogoColumn.transform);
        }
        if (ElementOnBody.Contains(Element.草) && !ElementOnBody.Contains(Element.激化))
        {
            Instantiate(config.草元素图标, ElementLogoColumn.transform);
        }

        if (ElementOnBody.Contains(Element.冻结))
        {
            Instantiate(config.冻结图标, ElementLogoColumn.transform);
        }
        if(ElementOnBody.Contains(Element.燃烧))
        {
            Instantiate(config.燃烧图标, ElementLogoColumn.transform);
        }
        if (ElementOnBody.Contains(Element.激化))
        {
            Instantiate(config.激化图标, ElementLogoColumn.transform);
        }

    }

}
