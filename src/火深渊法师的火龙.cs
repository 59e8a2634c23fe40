/*
 * A piercing Element.火 enemy projectile. Start sets isThroughout and resets hurtNum, and each 角色基类
 * hit adds one to the count and plays a sound.
 */
using UnityEngine;

public class 火深渊法师的火龙 : 子弹基类
{
    protected override Element Element => Element.火;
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

        // It is pooled on the third hit, except in challengeMode, where the count never ends it.
        if (hurtNum >= 3 && !Singleton<PlayerManager>.Instance.challengeMode)
        {
            GoToPool();
        }

        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.火元素箭命中, 0.5f);
    }
}
