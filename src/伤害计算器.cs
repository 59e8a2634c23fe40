/*
 * Computes damage for hits on a 魔物基类 (HurtAkuma) or a 角色基类 (HurtChara) as a chain of multipliers,
 * and returns the number rather than applying it. HurtAkuma scales by the attacker's bonuses and a
 * crit roll, then the target's defence, then Vaporize or Melt, then the 御风而行 override. Both public
 * methods end in Buff, which applies the global buff list. Vaporize and Melt also show reaction
 * text, redraw the target's icons and set its ElementTimer to 3, so a damage query changes the
 * target.
 */
using UnityEngine;

public class 伤害计算器 :MonoBehaviour
{
    public static 伤害计算器 Instance;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// chara or akuma being null skips its block. Example: atk 100, atkBonus 1.2 and
    /// ElementDamageBonus 1.1 give 132; a crit with critDamage 1.5 gives 198; DefBonus 0.2 leaves
    /// 158.4.
    /// </summary>
    public (float, bool) HurtAkuma(float atk, Element hurtElement, int elementAmount, 角色基类 chara, 魔物基类 akuma, string hurtType)
    {
        bool isCrit = false;

        //角色相关计算
        if (chara != null)
        {
            atk *= chara.atkBonus;

            if (chara.ElementDamageBonus.TryGetValue(hurtElement, out float extraBonus))
            {
                atk *= extraBonus;
            }

            // Crits are rolled only for hurtType containing "usual". Random.Range(0, 100) yields 0
            // to 99, so critRate 0.25 passes on 25 of 100 rolls.
            if (hurtType.Contains("usual") && Random.Range(0, 100) < chara.critRate * 100)
            {
                atk *= chara.critDamage;
                isCrit = true;
            }
        }

        //魔物相关计算
        if (akuma != null)
        {
            // Defence is a fraction taken off: DefBonus 0.2 keeps 80 percent, and 1 or more brings
            // atk to zero or below.
            atk *= 1 - akuma.DefBonus;

            if (akuma.ElementDamageDef.TryGetValue(hurtElement, out float extraBonus))
            {
                atk *= 1 - extraBonus;
            }

            // The reaction multiplier applies only when this hit's elementAmount uses up the
            // remaining timer: timer 3 with amount 2 leaves 1 and skips it, while amount 3 reaches
            // 0 and reacts. ElementOnBody is only read here.
            if (elementAmount > 0 && akuma.ElementTimer - elementAmount <= 0)
            {
                if (hurtElement == Element.火)
                {
                    // The 水 check and the 冰/冻结 check are separate ifs, so a target carrying both
                    // gets 1.5 × 2 = 3 times the damage.
                    if (akuma.ElementOnBody.Contains(Element.水))
                    {
                        atk = Vaporize(atk, akuma, chara, 1.5f);
                    }
                    if (akuma.ElementOnBody.Contains(Element.冰))
                    {
                        atk = Melt(atk, akuma, chara, 2);
                    }
                    else if (akuma.ElementOnBody.Contains(Element.冻结))
                    {
                        atk = Melt(atk, akuma, chara, 2);
                    }
                }
                if (hurtElement == Element.水)
                {
                    if (akuma.ElementOnBody.Contains(Element.火))
                    {
                        atk = Vaporize(atk, akuma, chara, 2);
                    }
                    else if (akuma.ElementOnBody.Contains(Element.燃烧))
                    {
                        atk = Vaporize(atk, akuma, chara, 2);
                    }
                }
                if (hurtElement == Element.冰)
                {
                    if (akuma.ElementOnBody.Contains(Element.火))
                    {
                        atk = Melt(atk, akuma, chara, 1.5f);
                    }
                    else if (akuma.ElementOnBody.Contains(Element.燃烧))
                    {
                        atk = Melt(atk, akuma, chara, 1.5f);
                    }
                }
            }
            // A weakness hit on a 遗迹守卫 that is not protecting has a 20 in 100 chance to raise its
            // Counter and report a crit, leaving atk unchanged.
            if (hurtType.Contains("弱点"))
            {
                if (akuma.TryGetComponent<遗迹守卫>(out var 遗迹守卫))
                {
                    if (!遗迹守卫.protecting && Random.Range(0, 100) < 20)
                    {
                        遗迹守卫.Counter++;
                        isCrit = true;
                    }
                }
            }
        }
        // For the three names, atk becomes maxHp, half of it or a fifth of it. Other names keep
        // the computed atk. Buff still scales the result afterwards.
        if (Singleton<PlayerManager>.Instance.mode.Contains("御风而行"))
        {
            if (hurtType.Contains("usual"))
            {
                switch (akuma.name)
                {
                    case "风史莱姆":
                        atk = akuma.maxHp;
                        break;
                    case "大型风史莱姆":
                        atk = akuma.maxHp/2f;
                        break;
                    case "狂风之核":
                        atk = akuma.maxHp/5f;
                        break;
                }
            }
        }

        atk = Buff(atk, hurtElement, hurtType);

        return (atk, isCrit);
    }

    /// <summary>
    /// Matching factors stack. With 聚变之雷, a 雷 hit whose hurtType contains "超导" gets 1.5 × 1.5 =
    /// 2.25, and 激情互秒 raises this to 2.925.
    /// </summary>
    static float Buff(float atk, Element hurtElement, string hurtType)
    {
        if(Buff管理器.Instance.buffList.Contains("聚变之雷"))
        {
            if(hurtElement == Element.雷)
            {
                atk *= 1.5f;
            }
            if(hurtType.Contains("超载") || hurtType.Contains("超导") || hurtType.Contains("感电"))
            {
                atk *=1.5f;
            }
        }
        if(Buff管理器.Instance.buffList.Contains("熔融之火") && hurtElement == Element.火)
        {
            atk *= 1.5f;
        }
        if (Buff管理器.Instance.buffList.Contains("激荡之风") && hurtElement == Element.风)
        {
            atk *= 1.5f;
        }
        if (Buff管理器.Instance.buffList.Contains("激情互秒"))
        {
            atk *= 1.3f;
        }

        return atk;
    }

    /// <summary>
    /// A character's damage gets no crit, bonus or defence step, only reactions (obj 1), a cut and
    /// Buff. chara is dereferenced whenever elementAmount &gt; 0.
    /// </summary>
    public float HurtChara(float atk, Element hurtElement, int elementAmount, 角色基类 chara, 魔物基类 akuma, string hurtType)
    {
        if (elementAmount > 0 && chara.ElementTimer - elementAmount <= 0)
        {
            if (hurtElement == Element.火)
            {
                if (chara.ElementOnBody.Contains(Element.水))
                {
                    atk = Vaporize(atk, akuma, chara, 1.5f, 1);
                }
                if (chara.ElementOnBody.Contains(Element.冰) || chara.ElementOnBody.Contains(Element.冻结))
                {
                    atk = Melt(atk, akuma, chara, 2, 1);
                }
            }
            if (hurtElement == Element.水)
            {
                if (chara.ElementOnBody.Contains(Element.火) || chara.ElementOnBody.Contains(Element.燃烧))
                {
                    atk = Vaporize(atk, akuma, chara, 2, 1);
                }
            }
            if (hurtElement == Element.冰)
            {
                if (chara.ElementOnBody.Contains(Element.火) || chara.ElementOnBody.Contains(Element.燃烧))
                {
                    atk = Melt(atk, akuma, chara, 1.5f, 1);
                }
            }
        }
        //超导、超载
        if (hurtType == "超导" || hurtType == "超载" || hurtType == "扩散")
        {
            // Only exact matches count here, unlike the Contains in Buff. A 超载 hit of 200 arrives
            // as 20 before Buff.
            atk /= 10;
        }

        atk = Buff(atk, hurtElement, hurtType);
        return atk;
    }
    /// <summary>汽化</summary>
    /// <param name="atk"></param>
    /// <param name="akuma"></param>
    /// <param name="chara"></param>
    /// <param name="multiple"></param>
    /// <param name="obj">0:akuma,1:chara,2:shield</param>
    /// <returns></returns>
    float Vaporize(float atk, 魔物基类 akuma, 角色基类 chara, float multiple, int obj = 0)
    {
        // The multiplier is applied before the switch, so obj 2 returns atk × multiple with no
        // text, icons or timer change.
        atk *= multiple;
        switch (obj)
        {
            case 0:
                元素反应文字管理器.Instance.ShowText("蒸发", akuma.transform.position);
                元素反应管理器.Instance.ElementLogoUpdate(akuma.ElementLogoColumn, akuma.ElementOnBody);
                akuma.ElementTimer = 3;
                if (chara != null)
                {
                    // The attacker's 班尼特鼓舞领域 doubles the result and 熔融之火 adds 1.5: 100 × 2 (水 on
                    // 火) × 2 × 1.5 = 600. A 火 hit meets 熔融之火 again in Buff.
                    if (chara.buffs.ContainsKey("班尼特鼓舞领域"))
                    {
                        atk *= 2;
                    }
                }

                if (Buff管理器.Instance.buffList.Contains("熔融之火"))
                {
                    atk *= 1.5f;
                }

                return atk;
            case 1:
                元素反应文字管理器.Instance.ShowText("蒸发", chara.transform.position);
                元素反应管理器.Instance.ElementLogoUpdate(chara.ElementLogoColumn, chara.ElementOnBody);
                chara.ElementTimer = 3;
                if (Buff管理器.Instance.buffList.Contains("熔融之火"))
                {
                    atk *= 1.5f;
                }
                return atk;
            case 2:
                return atk;

        }
        return atk;

    }
    /// <summary>融化</summary>
    /// <param name="atk"></param>
    /// <param name="akuma"></param>
    /// <param name="chara"></param>
    /// <param name="multiple"></param>
    /// <param name="obj">0:akuma,1:chara,2:shield</param>
    /// <returns></returns>
    float Melt(float atk, 魔物基类 akuma, 角色基类 chara, float multiple, int obj = 0)
    {
        // Melt follows the same scheme as Vaporize. Example: 冰 on 火 at 1.5 with 熔融之火 gives 100 →
        // 150 → 225.
        atk *= multiple;
        switch (obj)
        {
            case 0:
                元素反应文字管理器.Instance.ShowText("融化", akuma.transform.position);
                元素反应管理器.Instance.ElementLogoUpdate(akuma.ElementLogoColumn, akuma.ElementOnBody);
                akuma.ElementTimer = 3;
                if (chara != null)
                {
                    if (chara.buffs.ContainsKey("班尼特鼓舞领域"))
                    {
                        atk *= 2;
                    }
                }
                if (Buff管理器.Instance.buffList.Contains("熔融之火"))
                {
                    atk *= 1.5f;
                }


                return atk;
            case 1:

                元素反应文字管理器.Instance.ShowText("融化", chara.transform.position);
                元素反应管理器.Instance.ElementLogoUpdate(chara.ElementLogoColumn, chara.ElementOnBody);
                // Character targets get only the 熔融之火 factor, not the 班尼特鼓舞领域 doubling.
                chara.ElementTimer = 3;

                if (Buff管理器.Instance.buffList.Contains("熔融之火"))
                {
                    atk *= 1.5f;
                }

                return atk;
            case 2:
                return atk;

        }
        return atk;
    }

}
