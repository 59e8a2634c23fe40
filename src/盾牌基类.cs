/*
 * A monster's shield with its own Hp, element list and element timer, which takes hits and
 * vanishes when drained. Init revives it: it re-enables the object, clears elements, refills Hp
 * through the capping setter and restarts a five-second tick that lowers ElementTimer by one.
 * OnHurt and Treat change Hp only while it is above zero. Reaching zero runs Break, which clears
 * the elements, redraws the holder's element icons and hides both the bar and the shield. Frozen
 * and Electro_Charged are coroutines for the freeze tint and for three electro-charged ticks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 魔物护盾的基类（木盾、深渊法师的元素护盾）：持盾魔物的子物体，先于魔物承受攻击，
/// 元素附着与反应同魔物基类，生命值归零时破碎
/// </summary>
public abstract class 盾牌基类 : MonoBehaviour
{
    //持盾的魔物
    public 魔物基类 akuma;
    public float MaxHp;
    private float hp;
    public List<Element> ElementOnBody = new List<Element>();
    public int ElementTimer = 0;
    private 血条 HealthBar;

    /// <summary>
    /// 护盾血条颜色对应的元素
    /// </summary>
    protected abstract string BarElement { get; }

    public float Hp
    {
        get
        {
            return hp;
        }
        set
        {
            // Capped at MaxHp, so with MaxHp 100 and Hp 90, Treat(30) gives 100. Zero or below
            // stores 0 and breaks the shield, skipping the bar update.
            hp = Mathf.Min(value, MaxHp);
            if (hp <= 0)
            {
                hp = 0;
                Break();
                return;
            }
            if (HealthBar != null && HealthBar.gameObject.activeInHierarchy)
            {
                HealthBar.UpdateBar(hp, MaxHp, null);
            }
        }
    }

    private void Awake()
    {
        if (akuma == null)
        {
            akuma = GetComponentInParent<魔物基类>();
        }
    }

    public void Init(float maxHp)
    {
        gameObject.SetActive(true);
        MaxHp = maxHp;
        ElementOnBody.Clear();
        ElementTimer = 0;
        // Set after MaxHp so the cap uses the new maximum; a maxHp of 0 or less breaks the shield
        // at once.
        Hp = maxHp;
        // Stops the old repeating tick so that a reused shield never runs two at once.
        CancelInvoke();
        InvokeRepeating(nameof(ReduceElementTime), 5f, 5f);
    }

    private void ReduceElementTime()
    {
        if (ElementTimer > 0)
        {
            ElementTimer--;
        }
    }

    public void InitHealthBar()
    {
        if (HealthBar == null)
        {
            HealthBar = Instantiate(Singleton<GameManager>.Instance.GameConf.血条, UIManager.Instance.transform).GetComponent<血条>();
            HealthBar.Init(gameObject, Vector3.zero, BarElement);
        }
        // The bar is shown only while Hp is above zero.
        HealthBar.gameObject.SetActive(hp > 0);
        HealthBar.UpdateBar(hp, MaxHp, null);
    }

    public void OnHurt(float hurtValue, Element hurtElement, int elementAmount, int poiseDamage)
    {
        if (hp <= 0)
        {
            return;
        }
        Hp -= hurtValue;
    }

    public void Treat(float treatAmount)
    {
        if (hp <= 0)
        {
            return;
        }
        Hp += treatAmount;
    }

    // 护盾被击破
    void Break()
    {
        ElementOnBody.Clear();
        if (akuma != null)
        {
            元素反应管理器.Instance.ElementLogoUpdate(akuma.ElementLogoColumn, akuma.ElementOnBody);
        }
        if (HealthBar != null)
        {
            HealthBar.gameObject.SetActive(false);
        }
        gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        if (HealthBar != null)
        {
            Destroy(HealthBar.gameObject);
        }
    }

    public IEnumerator Frozen()
    {
        SpriteRenderer sp = GetComponent<SpriteRenderer>();
        sp.color = new Color(0f, 0.8f, 1f, 1f);
        yield return new WaitForSeconds(2);
        FrozenCancel();
    }

    public void FrozenCancel()
    {
        if (ElementOnBody.Contains(Element.冻结)) { ElementOnBody.Remove(Element.冻结); }
        if (akuma != null)
        {
            元素反应管理器.Instance.ElementLogoUpdate(akuma.ElementLogoColumn, ElementOnBody);
        }
        GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
    }

    public IEnumerator Electro_Charged(int hurtValue)
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(1);
            // Each one-second tick hits only while the shield stands and still holds both electro
            // and hydro. The result is passed to the holder's OnHurtShield.
            if (Hp > 0 && ElementOnBody.Contains(Element.雷) && ElementOnBody.Contains(Element.水))
            {
                (float value, bool crit) = 伤害计算器.Instance.HurtAkuma(hurtValue, Element.雷, 0, null, akuma, "感电");
                akuma.OnHurtShield(value, Element.雷, 0, 5, "感电");
            }
        }
        // Both elements are cleared after the three ticks, whether or not any tick landed.
        if (ElementOnBody.Contains(Element.雷)) { ElementOnBody.Remove(Element.雷); }
        if (ElementOnBody.Contains(Element.水)) { ElementOnBody.Remove(Element.水); }
        if (akuma != null)
        {
            元素反应管理器.Instance.ElementLogoUpdate(akuma.ElementLogoColumn, ElementOnBody);
        }
    }
}
