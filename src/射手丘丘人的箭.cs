/*
 * An enemy Element.物理 arrow with poise damage 1 that plays its hit sound at 0.5 volume and returns
 * to the pool on hitting a 角色基类.
 */
using UnityEngine;

public class 射手丘丘人的箭 : 子弹基类
{
    protected override Element Element => Element.物理;
    protected override int elementAmount => 1;
    protected override int poiseDamage => 1;

    protected override void OnHitChar(角色基类 character)
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.射手丘丘人的箭击中, 0.5f);
        GoToPool();
    }
}
