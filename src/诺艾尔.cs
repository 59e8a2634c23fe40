/*
 * Gives this character a shield set under the key 诺艾尔E by a repeating coroutine and under 诺艾尔Q by
 * the burst, and both share one pooled shield visual parented to the character. Any hit resets the
 * E wait timer, and the visual is destroyed once neither shield key remains or when the character
 * dies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class 诺艾尔 : 角色基类
{
    /// <summary>
    /// 技能E两次使用间隔
    /// </summary>
    public float E冷却 = 20f;

    private Vector3 ShieldOffPos = new Vector3(0, -0.1f);

    protected override void OnInitForPlace()
    {
        // Starting at 20, which is above the 10 that SKL_E waits for, skips the first wait, so the
        // first shield appears as soon as the character is placed.
        timer_E = 20;
        //开始E技能技能
        UIManager.Instance.ShowTutorialEntries("护盾");
        StartCoroutine(SKL_E(true));
    }


    void CreateShield()
    {
        // Looking for the child by name keeps E and Q from adding a second visual while one is
        // already attached.
        if (transform.Find("诺艾尔的护盾") == null)
        {
            光效 shield = Singleton<ObjectPoolManager>.Instance.GetObject("诺艾尔的护盾", Singleton<GameManager>.Instance.GameConf.诺艾尔的护盾).GetComponent<光效>();
            shield.Init(transform.position + ShieldOffPos, "character", this, null, 0);
            shield.transform.SetParent(transform);
        }
    }

    /// <summary>
    /// 消失护盾 
    /// </summary>
    protected override float OnHurt(float hurtValue, int poiseDamage)
    {
        if (!shields.ContainsKey("诺艾尔E") && !shields.ContainsKey("诺艾尔Q"))
        {
            Transform t;
            if ((t = transform.Find("诺艾尔的护盾")) != null)
            {
                sps.Remove(t.GetComponent<SpriteRenderer>());
                t.GetComponent<光效>().Destroy();
            }
        }
        // A hit during the wait in SKL_E restarts the count toward 10 from zero.
        timer_E = 0;

        return hurtValue;
    }

    /// <summary>
    /// 死亡后关闭护盾
    /// </summary>
    protected override void OnDead()
    {
        Transform t;
        if ((t = transform.Find("诺艾尔的护盾")) != null)
        {
            sps.Remove(t.GetComponent<SpriteRenderer>());
            t.GetComponent<光效>().Destroy();
        }
    }

    //技能E释放
    public IEnumerator SKL_E(bool isUsual)
    {
        if (isUsual)
        {
            // After each shield and its E冷却 delay, another 10 seconds must build up here; false
            // skips both this wait and the repeat.
            while (timer_E < 10)
            {
                timer_E += Time.deltaTime;
                yield return null;
            }
        }
        timer_E = 0;
        CreateShield();
        SetShield("诺艾尔E", 1000, false, 0f, int.MaxValue);
        yield return new WaitForSeconds(E冷却);
        if (isUsual)
        {
            StartCoroutine(SKL_E(true));
        }
    }

    //技能Q释放
    protected override void SKL_Q()
    {
        CreateShield();
        SetShield("诺艾尔Q", 2500, false, 0f, int.MaxValue);
        //治疗满
        Treat(actMaxHp - Hp);
    }
}
