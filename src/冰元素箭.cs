/*
 * An Element.冰 arrow with poise damage 2 that can also strike air targets. A 魔物基类 hit plays a
 * sound, may drop a 元素晶球 at the arrow's position, and pools the arrow; a shield hit only plays a
 * quieter sound and pools it.
 */
using System;
using UnityEngine;

public class 冰元素箭 : 子弹基类
{
    protected override Element Element => Element.冰;
    protected override int elementAmount => 1;
    protected override int poiseDamage => 2;

    private void Start()
    {
        canHurtAir = true;
    }

    protected override void OnHitAkuma(魔物基类 akuma)
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.冰元素箭命中, 0.5f);
        // The roll is 1 to 99 because the integer Range excludes 100, so 5 of the 99 values spawn
        // the orb.
        if (UnityEngine.Random.Range(1, 100) <= 5)
        {
            Singleton<ObjectPoolManager>
                .Instance.GetObject(
                    Singleton<GameManager>.Instance.GameConf.元素晶球.name,
                    Singleton<GameManager>.Instance.GameConf.元素晶球
                )
                .GetComponent<元素晶球>()
                .Init(transform.position, 1);
        }

        GoToPool();
    }

    protected override void OnHitShield(盾牌基类 shield)
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.冰元素箭命中, 0.3f);
        GoToPool();
    }
}
