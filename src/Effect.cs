/*
 * Base MonoBehaviour for spawned area effects that deal damage on trigger contact, plus its
 * concrete effects. Init must run after spawning: it stores the attacker data, records which grid
 * rows the effect covers and registers a level-over callback. OnTriggerEnter2D filters each
 * contact by tag, master, row and flying state, computes damage with 伤害计算器, lets a subclass adjust
 * it through OnHurtAkuma or react through OnHurtChar, then runs elemental reactions and applies
 * the hit. An effect ends when its animation finishes, when the level ends, or when Destroy is
 * called, which also unregisters the callback and cancels repeating heals.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class 效果物体基类 : MonoBehaviour
{
    Animator animator;
    Collider2D Collider;
    protected 角色基类 character;
    protected 魔物基类 akuma;
    protected bool onlyLine;
    /// <summary>
    /// Grid rows the effect can hit; Init appends the centre row first, then pairs above and below.
    /// </summary>
    public List<int> lineNum;
    protected float atk;
    protected string hurtType;
    protected string master;
    protected int attackNum;
    /// <summary>
    /// Caps hits counted in attackNum; only monster and shield hits raise that count.
    /// </summary>
    public int MaxAttackNum;
    /// <summary>
    /// Lets subclasses spawn at most one 元素晶球 per effect; Init resets it.
    /// </summary>
    protected bool produceBall;
    public bool canHurtAir = false;
    /// <summary>
    /// Element, amount and poise used for every hit this effect deals.
    /// </summary>
    protected abstract Element Element { get; }
    protected abstract int ElementAmount { get; }
    protected abstract int PoiseDamage{ get; }
    /// <summary>
    /// hurtlineNum adds rows symmetrically: at centre row 2, a value of 3 gives 2, 3, 1, and 5 adds
    /// 4 and 0. Even values round down (4 behaves as 3), and 2 or less keeps only the centre row.
    /// </summary>
    public void Init(Vector2 pos, string master, 角色基类 character, 魔物基类 akuma, float atk, int hurtlineNum = 1, int maxAtn = 999 , string hurtType = "usual")
    {
        this.atk = atk;
        this.hurtType = hurtType;
        MaxAttackNum = maxAtn;
        attackNum = 0;
        this.character = character;
        this.akuma = akuma;
        this.master = master;
        transform.localPosition = pos;
        int pos_y = (int)网格管理器.Instance.GetGridByWorldPos(pos).Point.y;
        lineNum.Add(pos_y);
        if(hurtlineNum >= 3)
        {
            lineNum.Add(pos_y + 1);
            lineNum.Add(pos_y - 1);
        }
        if (hurtlineNum >= 5)
        {
            lineNum.Add(pos_y + 2);
            lineNum.Add(pos_y - 2);
        }
        if(hurtlineNum >= 7)
        {
            lineNum.Add(pos_y + 3);
            lineNum.Add(pos_y - 3);
        }
        if (hurtlineNum >= 9)
        {
            lineNum.Add(pos_y + 4);
            lineNum.Add(pos_y - 4);
        }
        if (hurtlineNum >= 11)
        {
            lineNum.Add(pos_y + 5);
            lineNum.Add(pos_y - 5);
        }
        animator = GetComponent<Animator>();
        produceBall = false;
        // Paired with the removal in Destroy so the level manager does not call back into a
        // destroyed object.
        LevelManager.Instance.AddLevelOverActionLins(OnLevelOverAction);
    }

    void SetCollider()
    {
        Collider = GetComponentInChildren<Collider2D>();
        if (Collider != null)
        {
            Collider.enabled = false;
        }
    }

    /// <summary>
    /// Ends the effect once layer 0's current state reaches normalizedTime 1, so a looping state
    /// also ends after one pass; an effect with no Animator lives until the level ends or Destroy
    /// is called.
    /// </summary>
    private void Update()
    {
        if (animator != null)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
            {
                Destroy();
            }
        }
    }
    protected void OnTriggerEnter2D(Collider2D coll)
    {
        if (attackNum >= MaxAttackNum)
            return;

        // master "akuma" skips monsters and their shields, "character" skips characters; any other
        // value lets the effect hit all three.
        if (coll.CompareTag("Akuma") && master != "akuma")
        {
            var akuma = coll.GetComponent<魔物基类>();
            if (!lineNum.Contains((int)akuma.CurrGrid.Point.y))
            {
                // A monster outside the rows is still hit when its Weight is 99 and any row in its
                // lineNums overlaps lineNum.
                if (akuma.akumaInfo.Weight != 99 || !akuma.lineNums.Intersect(lineNum).Any())
                    return;
            }

            if (akuma.isFlying && !canHurtAir)
                return;

            var hurtResult = 伤害计算器.Instance.HurtAkuma(atk, Element, ElementAmount, character, akuma, this.hurtType);
            // A local copy so the crit suffix does not stick to the field for later hits.
            var hurtType = this.hurtType;
            // The subclass hook runs after base damage is computed and before reactions and the
            // hit are applied.
            hurtResult.Item1 = OnHurtAkuma(hurtResult.Item1, akuma);
            if (hurtResult.Item2)
            {
                hurtType += "暴击";
            }
            // The final argument is 0 here, 1 in the character branch and 2 in the shield branch.
            元素反应管理器.Instance.ElementalReactions(Element, ElementAmount, PoiseDamage, akuma, character, null, 0);
            akuma.Hurt(hurtResult.Item1, Element, ElementAmount, PoiseDamage, hurtType);
            attackNum++;
        }

        if (coll.CompareTag("Char") && master != "character")
        {
            var 角色 = coll.GetComponent<角色基类>();
            if (!lineNum.Contains((int)角色.CurrGrid.Point.y))
                return;

            if (角色.isFlying && !canHurtAir)
                return;

            // Runs before damage is computed or applied, so the hook sees the character's pre-hit
            // Hp; this branch neither checks nor raises attackNum.
            OnHurtChar(角色);
            var value = 伤害计算器.Instance.HurtChara(atk, Element, ElementAmount, 角色, akuma, hurtType);
            元素反应管理器.Instance.ElementalReactions(Element, ElementAmount, PoiseDamage, akuma, 角色, null, 1);
            角色.Hurt(value, Element, ElementAmount, PoiseDamage, hurtType);
        }

        if (coll.CompareTag("AkumaShield") && master != "akuma")
        {
            var shield = coll.GetComponent<盾牌基类>();
            if (!lineNum.Contains((int)shield.akuma.CurrGrid.Point.y))
                return;

            if (shield.akuma.isFlying && !canHurtAir)
                return;
            var hurtResult = 伤害计算器.Instance.HurtAkuma(atk, Element, ElementAmount, character, shield.akuma, this.hurtType);
            var hurtType = this.hurtType;
            if (hurtResult.Item2)
            {
                hurtType += "暴击";
            }
            元素反应管理器.Instance.ElementalReactions(Element, ElementAmount, PoiseDamage, akuma, character, shield, 2);
            // Damage goes through the shield's owner; OnHurtAkuma is not called for shield hits.
            shield.akuma.OnHurtShield(hurtResult.Item1, Element, ElementAmount, PoiseDamage, hurtType);
            attackNum++;
        }
    }
    protected virtual float OnHurtAkuma(float hurtValue, 魔物基类 akuma)
    {
        return hurtValue;
    }
    protected virtual void OnHurtChar(角色基类 character)
    {
    }
    void OnLevelOverAction()
    {
        Destroy();
    }
    /// <summary>
    /// Cancels InvokeRepeating timers started by healing subclasses before the object is destroyed.
    /// Destroy(gameObject) below calls Unity's Object.Destroy because of its argument, not this
    /// method.
    /// </summary>
    public void Destroy()
    {
        LevelManager.Instance.RemoveLevelOverActionLins(OnLevelOverAction);
        CancelInvoke();
        Destroy(gameObject);
    }
}
public class 温迪法阵 : 效果物体基类
{
    bool first;
    protected override Element Element => Element.风;
    protected override int ElementAmount => 3;
    protected override int PoiseDamage => 1;
    private void Start()
    {
        // While first is true, every monster hit applies the extra break, two knockbacks and a
        // 元素晶球; SetFirst turns that off.
        first = true;
    }
    public void SetFirst()
    {
        first = false;
    }
    protected override float OnHurtAkuma(float hv, 魔物基类 akuma)
    {
        if (first)
        {
            akuma.AddBreak(10, character);
            akuma.BeRepulsed(0.5f, 3, character, "温迪1");
            akuma.BeRepulsed(16, 0.05f, character, "温迪2");
            ObjectPoolManager.Instance.GetObject(GameManager.Instance.GameConf.元素晶球.name,GameManager.Instance.GameConf.元素晶球).GetComponent<元素晶球>().Init(akuma.transform.position, 1);
        }
        return hv;
    }
}
public class 风魔龙吐息特效 : 效果物体基类
{
    protected override Element Element => Element.风;
    protected override int ElementAmount => 3;
    protected override int PoiseDamage => 5;
    protected override void OnHurtChar(角色基类 character)
    {
        // Every character this breath touches is dazed with 7.
        character.Dazed(7);
    }
}
public class 风魔龙的终天闭幕曲 : 效果物体基类
{
    protected override Element Element => Element.风;
    protected override int ElementAmount => 1;
    protected override int PoiseDamage => 1;
}
public class 风魔龙风炮命中特效 : 效果物体基类
{
    protected override Element Element => Element.风;
    protected override int ElementAmount => 3;
    protected override int PoiseDamage => 5;
    protected override void OnHurtChar(角色基类 character)
    {
        // Uses the raw atk, since OnHurtChar runs before damage is computed. When that would take
        // the last Hp of an unshielded character on a grid cell, it spawns a 风龙之息 光效 there and
        // disables the cell for 30, or 40 with a slower 0.75 animation in challenge mode.
        if(character.Hp <= atk && character.shields.Count == 0 && character.CurrGrid != null)
        {
            var ef = ObjectPoolManager.Instance.GetObject("风龙之息", GameManager.Instance.GameConf.风龙之息特效).GetComponent<光效>();
            ef.Init(character.CurrGrid.Position, "akuma", null, akuma, 0);
            int disabledTime = 30;
            if (PlayerManager.Instance.challengeMode)
            {
                disabledTime = 40;
                ef.GetComponent<Animator>().speed = 0.75f;
            }
            网格管理器.Instance.DisabledGrid(disabledTime, character.CurrGrid);
        }
    }

}
public class 爆炸特效 : 效果物体基类
{
    /// <summary>
    /// Set by the spawner, so one prefab type can carry any element.
    /// </summary>
    public Element element;
    protected override Element Element => element;
    protected override int ElementAmount => 1;
    protected override int PoiseDamage => 5;
}
public class 班尼特鼓舞领域 : 效果物体基类
{
    protected override Element Element => Element.火;
    protected override int ElementAmount => 1;
    protected override int PoiseDamage => 10;
    float treatAmount = 50;
    /// <summary>
    /// Delay 0 heals at once, then every 2 seconds until Destroy cancels it.
    /// </summary>
    void Start()
    {
        // 每2秒治疗角色
        InvokeRepeating("Treat", 0, 2);
    }

    void Treat()
    {
        // Every character within 2.2 units of the effect heals 50 and gets 火.
        var cs = 角色管理器.Instance.GetChars(transform.position, 2.2f);

        foreach(var c in cs)
        {
            c.Treat(treatAmount);
            // global:: is needed because the Element property hides the enum type inside this
            // class.
            c.AddElement(global::Element.火);
        }
    }
}

public class 琴E特效 : 效果物体基类
{
    protected override Element Element => Element.风;
    protected override int ElementAmount => 1;
    protected override int PoiseDamage => 10;
    /// <summary>
    /// Every monster hit gets break, knockback and a 风 defence reduction; only the first hit spawns
    /// a 元素晶球 worth 3.
    /// </summary>
    protected override float OnHurtAkuma(float hv, 魔物基类 akuma)
    {
        akuma.AddBreak(5, character);
        akuma.BeRepulsed(0.4f, 4, character, "琴E");
        akuma.StartElementDefDown(Element.风, 0.1f, 5);
        if (!produceBall)
        {
            ObjectPoolManager.Instance.GetObject(GameManager.Instance.GameConf.元素晶球.name, GameManager.Instance.GameConf.元素晶球).GetComponent<元素晶球>().Init(transform.position, 3);
            produceBall = true;
        }
        return hv;
    }
}
public class 琴Q特效 : 效果物体基类
{
    protected override Element Element => Element.风;
    protected override int ElementAmount => 1;
    protected override int PoiseDamage => 10;
    float treatAmount = 150;
    /// <summary>
    /// Heals 150 and applies 风 to characters within 2.2 units every 2 seconds, starting at once.
    /// </summary>
    void Start()
    {
        // 每2秒治疗角色
        InvokeRepeating("Treat", 0, 2);
    }

    void Treat()
    {
        var cs = 角色管理器.Instance.GetChars(transform.position, 2.2f);

        foreach (var c in cs)
        {
            c.Treat(treatAmount);
            c.AddElement(global::Element.风);
        }
    }

    protected override float OnHurtAkuma(float hv, 魔物基类 akuma)
    {
        akuma.AddBreak(5,character);
        akuma.BeRepulsed(0.4f, 1.4f, character, "琴Q");
        return hv;
    }

}
public class 砂糖E特效 : 效果物体基类
{
    protected override Element Element => Element.风;
    protected override int ElementAmount => 1;
    protected override int PoiseDamage => 1;
    /// <summary>
    /// Every monster hit gets light break and knockback; only the first spawns a 元素晶球 worth 2.
    /// </summary>
    protected override float OnHurtAkuma(float hv, 魔物基类 akuma)
    {
        akuma.AddBreak(2, character);
        akuma.BeRepulsed(0.5f, 0.5f, character, "砂糖E");
        if (!produceBall)
        {
            ObjectPoolManager.Instance.GetObject(GameManager.Instance.GameConf.元素晶球.name, GameManager.Instance.GameConf.元素晶球).GetComponent<元素晶球>().Init(transform.position, 2);
            produceBall = true;
        }
        return hv;
    }
}
public class 砂糖Q特效 : 效果物体基类
{
    /// <summary>
    /// Absorbed element; stays unset until a hit monster carries one of the four elements below.
    /// </summary>
    Element element;
    public GameObject 特效;
    public GameObject 晶蝶;
    public GameObject 风;
    public Sprite 特效风;
    public Sprite 特效火;
    public Sprite 特效水;
    public Sprite 特效雷;
    public Sprite 特效冰;

    public Sprite 晶蝶风;
    public Sprite 晶蝶火;
    public Sprite 晶蝶水;
    public Sprite 晶蝶雷;
    public Sprite 晶蝶冰;


    public Sprite 风风;
    public Sprite 风火;
    public Sprite 风水;
    public Sprite 风雷;
    public Sprite 风冰;

    protected override Element Element => Element.风;

    protected override int ElementAmount => 2;
    protected override int PoiseDamage => 10;

    void Start()
    {
        特效.GetComponent<SpriteRenderer>().sprite = 特效风;
        晶蝶.GetComponent<SpriteRenderer>().sprite = 晶蝶风;
        风.GetComponent<SpriteRenderer>().sprite = 风风;
    }

    /// <summary>
    /// Until an element is absorbed, hits deal only the base 风 damage. The first monster carrying
    /// 火, 水, 冰 or 雷, checked in that order, fixes the element and swaps all three sprites; that hit
    /// adds nothing extra. Each later monster hit adds a second hit at half atk with that element,
    /// amount 2 and poise 1, with its own crit check and reaction.
    /// </summary>
    protected override float OnHurtAkuma(float hv, 魔物基类 akuma)
    {
        akuma.AddBreak(5, character);
        akuma.BeRepulsed(0.5f, 0.3f, character, "砂糖Q");
        if (element == Element.NONE)
        {
            if (akuma.ElementOnBody.Contains(Element.火))
            {
                element = Element.火;
                特效.GetComponent<SpriteRenderer>().sprite = 特效火;
                晶蝶.GetComponent<SpriteRenderer>().sprite = 晶蝶火;
                风.GetComponent<SpriteRenderer>().sprite = 风火;
            }
            else if (akuma.ElementOnBody.Contains(Element.水))
            {
                element = Element.水;
                特效.GetComponent<SpriteRenderer>().sprite = 特效水;
                晶蝶.GetComponent<SpriteRenderer>().sprite = 晶蝶水;
                风.GetComponent<SpriteRenderer>().sprite = 风水;
            }
            else if (akuma.ElementOnBody.Contains(Element.冰))
            {
                element = Element.冰;
                特效.GetComponent<SpriteRenderer>().sprite = 特效冰;
                晶蝶.GetComponent<SpriteRenderer>().sprite = 晶蝶冰;
                风.GetComponent<SpriteRenderer>().sprite = 风冰;
            }
            else if (akuma.ElementOnBody.Contains(Element.雷))
            {
                element = Element.雷;
                特效.GetComponent<SpriteRenderer>().sprite = 特效雷;
                晶蝶.GetComponent<SpriteRenderer>().sprite = 晶蝶雷;
                风.GetComponent<SpriteRenderer>().sprite = 风雷;
            }
        }
        else
        {
            var hurtResult = 伤害计算器.Instance.HurtAkuma(atk/2, element, 2, character, akuma, this.hurtType);
            var hurtType = this.hurtType;
            if (hurtResult.Item2)
            {
                hurtType += "暴击";
            }
            元素反应管理器.Instance.ElementalReactions(element, 2, 1, akuma, character, null, 0);
            akuma.Hurt(hurtResult.Item1, element, 2, 1, hurtType);
        }
        return hv;
    }

}
public class 芭芭拉的水花 : 效果物体基类
{
    protected override Element Element => Element.水;
    protected override int ElementAmount => 1;
    protected override int PoiseDamage => 1;

    protected override float OnHurtAkuma(float hv, 魔物基类 akuma)
    {
        // Range(1, 100) with ints returns 1 to 99, so a 元素晶球 drops on 5 of 99 rolls per hit.
        if (UnityEngine.Random.Range(1, 100) <= 5)
        {
            ObjectPoolManager.Instance.GetObject(GameManager.Instance.GameConf.元素晶球.name, GameManager.Instance.GameConf.元素晶球).GetComponent<元素晶球>().Init(transform.position, 1);
        }
        return hv;
    }
}
public class 迪卢克E特效 : 效果物体基类
{
    protected override Element Element =>Element.火;

    protected override int ElementAmount => 1;
    protected override int PoiseDamage => 10;

    /// <summary>
    /// Damage rises 15% while the monster has more than half its maxHp (100 becomes 115); only the
    /// first hit spawns a 元素晶球.
    /// </summary>
    protected override float OnHurtAkuma(float hv, 魔物基类 akuma)
    {
        if (akuma.Hp > akuma.maxHp * 0.5f)
        {
            hv *= 1.15f;
        }
        if (!produceBall)
        {
            ObjectPoolManager.Instance.GetObject(GameManager.Instance.GameConf.元素晶球.name, GameManager.Instance.GameConf.元素晶球).GetComponent<元素晶球>().Init(transform.position, 1);
            produceBall = true;
        }
        return hv;
    }
}

public class 迪卢克Q特效 : 效果物体基类
{
    protected override Element Element => Element.火;
    protected override int ElementAmount => 3;
    protected override int PoiseDamage => 10;
    protected override float OnHurtAkuma(float hv, 魔物基类 akuma)
    {
        if(akuma.Hp > akuma.maxHp * 0.5f)
        {
            hv *= 1.15f;
        }
        // lineNum[0] is the centre row from Init, so monsters in side rows take half: 100 on a
        // monster above half Hp becomes 115, then 57.5.
        if(akuma.CurrGrid.Point.y != lineNum[0])
        {
            hv *= 0.5f;
        }
        return hv;
    }
}
public class 迪奥娜Q特效 : 效果物体基类
{
    protected override Element Element => Element.冰;
    protected override int ElementAmount => 1;
    protected override int PoiseDamage => 1;
    float treatAmount = 100;
    /// <summary>
    /// Heals 100 every second to characters within 2.2 units, with no element applied.
    /// </summary>
    void Start()
    {
        // 每秒治疗角色
        InvokeRepeating("Treat", 0, 1);
    }

    void Treat()
    {
        var cs = 角色管理器.Instance.GetChars(transform.position, 2.2f);

        foreach (var c in cs)
        {
            c.Treat(treatAmount);
        }
    }

}
public class 超载特效 : 效果物体基类
{
    protected override Element Element => Element.火;
    protected override int ElementAmount => 0;
    protected override int PoiseDamage => 20;
    private void Start()
    {
        // Lets this explosion hit flying monsters; ElementAmount 0 adds no element on top of its
        // poise damage.
        canHurtAir = true;
    }
    protected override float OnHurtAkuma(float hv, 魔物基类 akuma)
    {
        akuma.AddBreak(1,character);
        akuma.BeRepulsed(0.3f, 0.3f, character, "超载");
        return hv;
    }

}
public class 超导特效 : 效果物体基类
{
    protected override Element Element => Element.冰;
    protected override int ElementAmount => 0;
    protected override int PoiseDamage => 1;
    protected override float OnHurtAkuma(float hv, 魔物基类 akuma)
    {
        // Each monster hit calls Superconduct on that monster before base damage is applied.
        akuma.Superconduct();
        return hv;
    }

}
