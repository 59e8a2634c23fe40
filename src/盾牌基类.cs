using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 魔物护盾的基类（木盾、深渊法师的元素护盾），元素部分与魔物基类相同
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

    public float Hp
    {
        get
        {
            return hp;
        }
        set
        {
            hp = Mathf.Min(value, MaxHp);
            if (HealthBar != null)
            {
                HealthBar.UpdateBar(Mathf.Max(hp, 0), MaxHp, null);
            }
            if (hp <= 0)
            {
                Break();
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
        Hp = maxHp;
    }

    public void InitHealthBar()
    {
        if (HealthBar == null)
        {
            HealthBar = Instantiate(Singleton<GameManager>.Instance.GameConf.血条, UIManager.Instance.transform).GetComponent<血条>();
            HealthBar.Init(gameObject, Vector3.zero, ElementOnBody.Count > 0 ? ElementOnBody[0].ToString() : "物理");
        }
        HealthBar.gameObject.SetActive(true);
        HealthBar.UpdateBar(hp, MaxHp, null);
    }

    public void OnHurt(float hurtValue, Element hurtElement, int elementAmount, int poiseDamage)
    {
        Hp -= hurtValue;
    }

    public void Treat(float treatAmount)
    {
        Hp += treatAmount;
    }

    // 护盾被击破
    void Break()
    {
        ElementOnBody.Clear();
        if (HealthBar != null)
        {
            HealthBar.gameObject.SetActive(false);
        }
        gameObject.SetActive(false);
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
        元素反应管理器.Instance.ElementLogoUpdate(akuma.ElementLogoColumn, ElementOnBody);
        GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, 1f);
    }

    public IEnumerator Electro_Charged(int hurtValue)
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(1);
            if (Hp > 0 && ElementOnBody.Contains(Element.雷) && ElementOnBody.Contains(Element.水))
            {
                (float value, bool crit) = 伤害计算器.Instance.HurtAkuma(hurtValue, Element.雷, 0, null, akuma, "感电");
                akuma.OnHurtShield(value, Element.雷, 0, 5, "感电");
            }
        }
        if (ElementOnBody.Contains(Element.雷)) { ElementOnBody.Remove(Element.雷); }
        if (ElementOnBody.Contains(Element.水)) { ElementOnBody.Remove(Element.水); }
        元素反应管理器.Instance.ElementLogoUpdate(akuma.ElementLogoColumn, ElementOnBody);
    }
}
