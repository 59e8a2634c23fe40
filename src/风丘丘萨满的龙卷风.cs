/*
 * A piercing Element.风 enemy projectile: Start sets isThroughout and resets hurtNum, and each 角色基类
 * hit counts up and plays a sound.
 */
using System;
using UnityEngine;

public class 风丘丘萨满的龙卷风 : 子弹基类
{
    protected override Element Element => Element.风;
    protected override int elementAmount => 1;
    protected override int poiseDamage => 1;

    private int hurtNum;

    private void Start()
    {
        isThroughout = true;
        hurtNum = 0;
    }

    protected override void OnHitChar(角色基类 character)
    {
        hurtNum++;
        // It is pooled from the fourth hit on, but only outside challengeMode and only when
        // akuma's name contains 风丘丘萨满; otherwise it keeps passing through.
        if (hurtNum >= 4 && !Singleton<PlayerManager>.Instance.challengeMode && akuma.name.Contains("风丘丘萨满"))
        {
            GoToPool();
        }

        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.丘丘人攻击, 0.5f);
    }
}
