/*
 * A one-shot support character. On placement it draws at sorting order 1, plays an entry sound and
 * spawns a field effect at the world origin that also hits flying targets. One second later it
 * gives each character within 20 units a 16-second buff and wind bonus, adds element bonuses
 * scaled by the elements found on all enemies, and removes itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class 温迪 : 角色基类
{
    public int 伤害;
    protected override void OnInitForPlace()
    {
        foreach (SpriteRenderer sp in sps)
        {
            sp.sortingOrder = 1;
        }
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.温迪入场, 1f);
        SKL_E();
    }

    private void SKL_E()
    {
        温迪法阵 ef = Singleton<ObjectPoolManager>.Instance.GetObject("温迪法阵", Singleton<GameManager>.Instance.GameConf.温迪法阵).GetComponent<温迪法阵>();
        // The field is placed at Vector2.zero rather than at this character, with 伤害 as its
        // damage.
        ef.Init(Vector2.zero, "character", this, null, 伤害, 99, 999);
        ef.canHurtAir = true;
        Invoke("RangeBuff", 1);
    }

    private void RangeBuff()
    {
        List<角色基类> chars = 角色管理器.Instance.GetChars(transform.position, 20);
        foreach (角色基类 ch in chars)
        {
            ch.ApplyBuff("温迪法阵", 16);
            ch.StartElementBonusUp(Element.风, 1, 16);
        }
        #region 增加元素反应判定
        // Only 火, 水, 雷 and 冰 are tracked; 燃烧 adds to 火 and 冻结 adds to 冰, and any other element is
        // ignored.
        Dictionary<Element, float> tmpdic = new Dictionary<Element, float>() { { Element.火, 0 }, { Element.水, 0 }, { Element.雷, 0 }, { Element.冰, 0 } };
        // Each matching element on each enemy adds 0.2, e.g. three enemies carrying 火 and one
        // carrying 燃烧 give a 火 bonus of 0.8.
        float bonusValue = 0.2f;
        foreach (魔物基类 mowu in 魔物管理器.Instance.akumas)
        {
            foreach (Element element in mowu.ElementOnBody)
            {
                switch (element)
                {
                    case Element.火:
                        tmpdic[Element.火] += bonusValue;
                        break;
                    case Element.燃烧:
                        tmpdic[Element.火] += bonusValue;
                        break;
                    case Element.水:
                        tmpdic[Element.水] += bonusValue;
                        break;
                    case Element.雷:
                        tmpdic[Element.雷] += bonusValue;
                        break;
                    case Element.冰:
                        tmpdic[Element.冰] += bonusValue;
                        break;
                    case Element.冻结:
                        tmpdic[Element.冰] += bonusValue;
                        break;
                }
            }
        }
        // All four entries are applied to every character found, including zero values, each for
        // 16 seconds.
        foreach (角色基类 ch in chars)
        {
            foreach (KeyValuePair<Element, float> item in tmpdic)
            {
                ch.StartElementBonusUp(item.Key, item.Value, 16);
            }
        }
        #endregion
        // The character removes itself once the buffs are applied.
        Dead(false);
    }
}
