/*
 * Produces mora on a randomized timer during the fight. After the first delay, and then after each
 * interval plus up to 5 random seconds, the character waits out freeze, daze or hiding, flashes
 * for lightTime seconds and drops one mora. The chain stops rescheduling outside the fight state
 * or on the final wave. Q drops five mora 0.1 seconds apart.
 */
using System;
using UnityEngine;

public class 凯瑟琳 : 角色基类
{
    public float 第一次生成摩拉的时间;
    public float 每次生成摩拉的时间;

    public int lightTime=1;
    protected override void OnInitForPlace()
    {
        Invoke(nameof(StartBorn), 第一次生成摩拉的时间+UnityEngine.Random.Range(0f, 5f));
    }

    void StartBorn()
    {
        if (Singleton<LevelManager>.Instance.CurrLVState != LevelState.Fight) { return; }
        // On the final wave StartBorn returns without rescheduling, so the Invoke chain ends for
        // good.
        if (Singleton<LevelManager>.Instance.currWave == Singleton<LevelManager>.Instance.levelInfoItem.WaveNum)
        {
            return;
        }
        StartCoroutine(WaitAndColorChange());
    }

    System.Collections.IEnumerator WaitAndColorChange()
    {
        // This waits frame by frame until no crowd-control flag is set, so the flash starts only
        // after the character recovers.
        while (isFrozen || dazed || isHiding)
        {
            yield return null;
        }
        StartCoroutine(Light(lightTime));
        yield return new WaitForSeconds(lightTime);
        InstantiateMora();
        // Rescheduling happens here, after the drop, so each cycle starts only after the previous
        // one ends. For example, an interval of 20 gives a gap of 20 to 25 seconds plus the flash
        // time.
        Invoke(nameof(StartBorn), 每次生成摩拉的时间 + UnityEngine.Random.Range(0f, 5f));
    }
    void InstantiateMora()
    {
        Singleton<ObjectPoolManager>.Instance.GetObject(GameManager.Instance.GameConf.摩拉.name, GameManager.Instance.GameConf.摩拉).GetComponent<摩拉>().Init(this.transform.position,10);
    }

    protected override void SKL_Q()
    {
        StartCoroutine(CreateMora_Q());
    }
    private System.Collections.IEnumerator CreateMora_Q()
    {
        for (int i = 0; i < 5; i++)
        {
            Singleton<ObjectPoolManager>.Instance.GetObject(GameManager.Instance.GameConf.摩拉.name, GameManager.Instance.GameConf.摩拉).GetComponent<摩拉>().Init(this.transform.position,10);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
