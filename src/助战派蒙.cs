/*
 * Drives a support sprite that is not a placed character. Init picks the normal or upgraded sprite
 * depending on an item in the bag. Then, after 10 seconds and every 25 seconds during the fight,
 * it flashes for one second and drops one primogem, or two drops 0.1 seconds apart when upgraded.
 * Init relies on Awake having cached the renderer.
 */
using UnityEngine;

public class 助战派蒙 : MonoBehaviour
{

    SpriteRenderer sp;
    public Sprite paimon;
    public Sprite bigpaimon;
    bool isBig;
    void Awake()
    {
        sp = GetComponent<SpriteRenderer>();
    }

    public void Init()
    {
        // The same check also sets isBig, which later decides whether a second primogem drops.
        if (BagManager.Instance.currGoods.Contains("助战派蒙升级"))
        {

            sp.sprite = bigpaimon;
            isBig = true;
        }
        else
        {

            sp.sprite = paimon;
            isBig = false;
        }
        float StartTime = 10;
        float BornTime = 25;
        InvokeRepeating("BornPrimogem", StartTime, BornTime);
    }

    void BornPrimogem()
    {
        if (Singleton<LevelManager>.Instance.CurrLVState != LevelState.Fight)
        {
            return;
        }
        StartCoroutine(Light(1f));

    }
    protected System.Collections.IEnumerator Light(float time)
    {
        float timer = 0;
        while (timer < time)
        {
            // If the renderer reference is gone, the coroutine ends before it writes to the
            // material or drops anything.
            if (sp == null)
                yield break;
            // The flash amount is timer/2, so over a one-second flash it rises from 0 to about 0.5
            // and is then reset to 0.
            sp.material.SetFloat("_FlashAmount", timer / 2);
            timer += Time.deltaTime;
            yield return null;
        }
        if (sp == null)
            yield break;
        sp.material.SetFloat("_FlashAmount", 0);
        InstantiatePrimogem();

        if (isBig)
        {
            yield return new WaitForSeconds(0.1f);
            InstantiatePrimogem();
        }
    }
    void InstantiatePrimogem()
    {
        Singleton<ObjectPoolManager>.Instance.GetObject("原石", GameManager.Instance.GameConf.原石).GetComponent<原石>().Init(transform.position);
    }
}
