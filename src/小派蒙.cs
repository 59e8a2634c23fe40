/*
 * Runs a placed primogem-producing character. After placement it starts a timed loop that waits
 * out frozen, dazed or hiding states, plays a light effect, drops a small primogem and reschedules
 * itself; separately, it schedules a growth after growTime seconds. Growth, and the burst ability
 * after it drops ten small primogems, replace this character with another character prefab found
 * by name, place it on the same grid and then remove this one.
 */
using System.Collections;
using UnityEngine;

public class 小派蒙 : 角色基类
{
    public float 第一次生成原石的时间;
    public float 每次生成原石的时间;
    public int lightTime = 1;
    public int growTime = 120;

    protected override void OnInitForPlace()
    {
        // The first drop waits the configured time plus a random 0 to 5 seconds; growth fires
        // once, growTime seconds after placement.
        Invoke("StartBorn", 第一次生成原石的时间 + Random.Range(0, 5f));
        Invoke("Grow", growTime);
    }

    void StartBorn()
    {
        // Outside the fight state the loop stops here for good, since only the coroutine below
        // calls Invoke for StartBorn again.
        if (Singleton<LevelManager>.Instance.CurrLVState != LevelState.Fight)
        {
            return;
        }
        // 置灰状态持续进行
        StartCoroutine(WaitAndColorChange());
    }

    private IEnumerator WaitAndColorChange()
    {
        // 等待置灰状态结束
        while (isFrozen || dazed || isHiding)
        {
            yield return null;
        }
        StartCoroutine(Light(lightTime));
        // The primogem appears only after the light effect's duration has passed.
        yield return new WaitForSeconds(lightTime);
        InstantiatePrimogem();
        // Rescheduling through StartBorn repeats the fight-state check on each cycle.
        Invoke("StartBorn", 每次生成原石的时间 + Random.Range(0, 5f));
    }

    void InstantiatePrimogem()
    {
        Singleton<ObjectPoolManager>.Instance.GetObject(Singleton<GameManager>.Instance.GameConf.小原石.name, Singleton<GameManager>.Instance.GameConf.小原石).GetComponent<原石>().Init(transform.position);
    }

    protected override void SKL_Q()
    {
        StartCoroutine(CreatePrimogem_Q());
    }

    IEnumerator CreatePrimogem_Q()
    {
        for (int i = 0; i < 10; i++)
        {
            Singleton<ObjectPoolManager>.Instance.GetObject(Singleton<GameManager>.Instance.GameConf.小原石.name, Singleton<GameManager>.Instance.GameConf.小原石).GetComponent<原石>().Init(transform.position);
            yield return new WaitForSeconds(0.1f);
        }
        // After ten drops spaced 0.1 s apart, the burst grows into 大派蒙 instead of the default
        // target.
        DoGrow("大派蒙");
    }

    void Grow()
    {
        DoGrow("派蒙");
    }

    /// <summary>
    /// Prefab and info entries are matched by name, and the last match wins; the target name must
    /// exist in the character list, since tmpChar.name is read below.
    /// </summary>
    void DoGrow(string target = "派蒙")
    {
        Singleton<ObjectPoolManager>.Instance.GetObject("派蒙进化特效", Singleton<GameManager>.Instance.GameConf.派蒙进化特效).GetComponent<光效>().Init(transform.position, "character", this, null, 0);
        GameObject tmpChar = null;
        foreach (GameObject obj in Singleton<GameManager>.Instance.GameConf.Character)
        {
            if (obj.name == target)
            {
                tmpChar = obj;
            }
        }
        CharInfoItem tmpItem = null;
        foreach (CharInfoItem item in Singleton<GameManager>.Instance.CharInfo.CharInfoList)
        {
            if (item.Name == target)
            {
                tmpItem = item;
            }
        }
        角色基类 一只派蒙 = Singleton<ObjectPoolManager>.Instance.GetObject(tmpChar.name, tmpChar).GetComponent<角色基类>();
        // canGrow is set before InitForPlace, so it is already in place when the 派蒙 placement code
        // reads it to decide whether to schedule its own growth.
        if (一只派蒙.TryGetComponent<派蒙>(out 派蒙 其中一只派蒙))
        {
            其中一只派蒙.canGrow = true;
        }
        一只派蒙.InitForPlace(CurrGrid, tmpItem);
        一只派蒙.GetComponent<SpriteRenderer>().sortingLayerName = "Character";
        // The replacement takes over the same grid first, and only then is this character removed.
        Dead(false);
    }
}
