/*
 * An enemy Element.雷 arrow with poise damage 1 that plays the 射手丘丘人的箭击中 sound and returns to the
 * pool on hitting a 角色基类.
 */
using UnityEngine;

public class 雷箭丘丘人的雷箭 : 子弹基类
{
    protected override Element Element => Element.雷;
    protected override int elementAmount => 1;
    protected override int poiseDamage => 1;

    protected override void OnHitChar(角色基类 character)
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.射手丘丘人的箭击中, 0.5f);
        GoToPool();
    }
}
