/*
 * An Element.雷 projectile. On a 魔物基类 hit it plays a sound, sometimes spawns a pooled 元素晶球 at its
 * position, and returns to the pool; a shield hit plays a quieter sound and returns it.
 */
using UnityEngine;

public class 丽莎的球形闪电 : 子弹基类
{
    protected override Element Element => Element.雷;
    protected override int elementAmount => 1;
    protected override int poiseDamage => 1;

    protected override void OnHitAkuma(魔物基类 akuma)
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.丽莎球形闪电命中, 0.8f);

        // The integer Range excludes its upper bound, so the roll is 1 to 99 and only 1 to 5 pass,
        // which is 5 of 99 chances.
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
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.丽莎球形闪电命中, 0.5f);
        GoToPool();
    }
}
