/*
 * A wind bullet that hits a character, or reaches targetPos.x moving left, plays a sound, spawns a
 * wind explosion carrying its atk, and returns to the pool.
 */
using System;
using UnityEngine;

public class 风魔龙的风弹 : 子弹基类
{
    protected override Element Element => Element.风;
    protected override int elementAmount => 3;
    protected override int poiseDamage => 5;

    protected override void OnHitChar(角色基类 character)
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.风魔龙风弹命中, 0.5f);
        Singleton<ObjectPoolManager>
            .Instance.GetObject("风爆炸特效", Singleton<GameManager>.Instance.GameConf.风爆炸特效)
            .GetComponent<爆炸特效>()
            .Init(transform.position, "akuma", null, akuma, atk, 3, 999, "usual");
        // atk is zeroed once the explosion has it. A hit traveller is dazed for 3 s only when the
        // shooter's name contains 风魔龙.
        atk = 0;
        if (character != null && character.TryGetComponent<旅行者>(out var 旅行者) && akuma.name.Contains("风魔龙"))
        {
            旅行者.Dazed(3f);
        }

        GoToPool();
    }

    private void Update()
    {
        if (transform.position.x <= targetPos.x)
        {
            OnHitChar(null);
        }
    }
}
