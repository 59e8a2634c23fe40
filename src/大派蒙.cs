/*
 * Produces primogems on a randomized timer during the fight. After the first delay, and then after
 * each interval plus up to 5 random seconds, it waits out freeze, daze or hiding, flashes for
 * lightTime seconds using the inherited Light, and drops two primogems 0.2 seconds apart. Q drops
 * twelve primogems 0.1 seconds apart.
 */
using System;
using UnityEngine;

public class 大派蒙 : 角色基类
{
    public float 第一次生成原石的时间;
    public float 每次生成原石的时间;
  
    public int lightTime=1;
    protected override void OnInitForPlace()
    {
        Invoke(nameof(StartBorn), 第一次生成原石的时间+UnityEngine.Random.Range(0f, 5f));
    }

    void StartBorn()
    {
        // There is no final-wave check here, so only leaving the fight state ends the chain,
        // because StartBorn then returns without rescheduling.
        if (Singleton<LevelManager>.Instance.CurrLVState != LevelState.Fight) { return; }
        StartCoroutine(WaitAndColorChange());
    }

    System.Collections.IEnumerator WaitAndColorChange()
    {
        while (isFrozen || dazed || isHiding)
        {
            yield return null;
        }
        StartCoroutine(Light(lightTime));
        yield return new WaitForSeconds(lightTime);
        InstantiatePrimogem();
        // The next cycle is scheduled between the two drops, so its timer is already running
        // during the 0.2-second gap.
        Invoke(nameof(StartBorn), 每次生成原石的时间 + UnityEngine.Random.Range(0f, 5f));
        yield return new WaitForSeconds(0.2f);
        InstantiatePrimogem();
    }
    void InstantiatePrimogem()
    {
        Singleton<ObjectPoolManager>.Instance.GetObject(GameManager.Instance.GameConf.原石.name, GameManager.Instance.GameConf.原石).GetComponent<原石>().Init(this.transform.position);
    }

    protected override void SKL_Q()
    {
        StartCoroutine(CreatePrimogem_Q());
    }
    private System.Collections.IEnumerator CreatePrimogem_Q()
    {
        for (int i = 0; i < 12; i++)
        {
            Singleton<ObjectPoolManager>.Instance.GetObject(GameManager.Instance.GameConf.原石.name, GameManager.Instance.GameConf.原石).GetComponent<原石>().Init(this.transform.position);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
