/*
 * Large fire slime whose burning state is a pyro counter. Water hits remove twice their element
 * amount, and 雷, 冰, 风 and 岩 hits remove it once. At zero the slime switches to the NotBurn sprite,
 * loses 火 from its body, ignores 火 damage and skips its shots. Six seconds later a coroutine
 * relights it with 8 charges. If it dies during the Fight state while still lit, it spawns a fire
 * explosion dealing 爆炸伤害.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FToolBox;

/// <summary>
/// 大型火史莱姆
/// </summary>
public class 大型火史莱姆 : 大型史莱姆基类
{
    public int 火球伤害;
    public float 射击间隔;
    public int 爆炸伤害;
    public Sprite Burn;
    public Sprite NotBurn;

    private int pyroAmount;

    protected override Element Element_A => Element.火;
    protected override AudioClip ShootAudioClip_ => Singleton<GameManager>.Instance.GameConf.大型火史莱姆发射火球;
    protected override 子弹基类 Ball => Singleton<GameManager>.Instance.GameConf.大型火史莱姆的火球.GetComponent<子弹基类>();
    protected override int BallAtk => 火球伤害;
    protected override bool IsParabolic => true;
    protected override Vector3 CreateArrowOffsetPos => Vector3.zero;

    public int PyroAmount
    {
        get => pyroAmount;
        set
        {
            // Any assignment at or below zero clamps to 0 and starts a new relight coroutine. That
            // is why OnHurt_ only decrements while the counter is positive.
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
        // In challenge mode the starting 8 is replaced by 10, but relighting restores only 8.
        PyroAmount = 8;
        if (Singleton<PlayerManager>.Instance.challengeMode)
        {
            射击间隔 = 10f;
            PyroAmount = 10;
        }
        // The repeat calls Shoot rather than StartShootAnimation, so an unlit slime simply skips
        // its turn.
        InvokeRepeating("Shoot", Random.Range(10, 20), 射击间隔);
    }
    private void Shoot()
    {
        if(PyroAmount <= 0)
        {
            return;
        }
        StartShootAnimation();
    }
    public override float OnHurt_(float hurtValue, Element hurtElement, int elementAmount, int poiseDamage, string hurtType)
    {
        // Example: at 8 charges, a water hit with elementAmount 3 takes 6 and leaves 2. A
        // following 雷 hit of amount 2 reaches 0 and puts the fire out.
        if (PyroAmount > 0 && elementAmount > 0)
        {
            if (hurtElement == Element.水)
            {
                PyroAmount -= 2 * elementAmount;
            }
            if (hurtElement == Element.雷 || hurtElement == Element.冰 || hurtElement == Element.风 || hurtElement == Element.岩)
            {
                PyroAmount -= elementAmount;
            }
        }
        // This is checked after the decrement, so the hit that puts the fire out already gets the
        // unlit handling.
        if (PyroAmount > 0)
        {
            hurtValue = ElementalLifeOnHurt(hurtElement, hurtValue);
        }
        else
        {
            if (ElementOnBody.Contains(Element.火))
            {
                ElementOnBody.Remove(Element.火);
            }
            // Only positive 火 damage is zeroed, and only then does the 免疫 text appear.
            if (hurtElement == Element.火 && hurtValue > 0)
            {
                hurtValue = 0;
                元素反应文字管理器.Instance.ShowText("免疫", transform.position);
            }
        }
        return hurtValue;
    }
    IEnumerator WaitToPyroAgain()
    {
        yield return new WaitForSeconds(6);
        PyroAmount = 8;
        AddElement(Element.火);
    }
    public override void OnDead_()
    {
        // There is no explosion when it is killed outside the Fight state or while unlit.
        if (Singleton<LevelManager>.Instance.CurrLVState == LevelState.Fight && PyroAmount > 0)
        {
            base.OnDead_();
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.史莱姆攻击);
            Singleton<ObjectPoolManager>.Instance.GetObject("火爆炸特效", Singleton<GameManager>.Instance.GameConf.火爆炸特效).GetComponent<爆炸特效>().Init(transform.position, "akuma", null, this,
            爆炸伤害);
        }
    }
}
