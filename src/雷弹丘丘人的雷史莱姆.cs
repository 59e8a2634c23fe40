/*
 * An enemy Element.雷 projectile whose character hit and OnDead both explode. A pooled 雷爆炸特效 is set
 * up at its position with this projectile's akuma and atk, and in challengeMode it may spawn a
 * 雷史莱姆 on its lane before returning to the pool.
 */
using UnityEngine;

public class 雷弹丘丘人的雷史莱姆 : 子弹基类
{
    protected override Element Element => Element.雷;
    protected override int elementAmount => 1;
    protected override int poiseDamage => 1;

    protected override void OnHitChar(角色基类 character)
    {
        OnDead();
    }

    protected override void OnDead()
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.史莱姆攻击, 0.7f);
        Singleton<ObjectPoolManager>
            .Instance.GetObject("雷爆炸特效", Singleton<GameManager>.Instance.GameConf.雷爆炸特效)
            .GetComponent<爆炸特效>()
            .Init(transform.position, "akuma", null, akuma, atk, 3, 999, "usual");
        if (Singleton<PlayerManager>.Instance.challengeMode)
        {
            // Values 0 to 29 of the 0 to 99 roll pass, a 30% chance, and only at or right of x =
            // -5.
            if (transform.position.x >= -5f && UnityEngine.Random.Range(0, 100) < 30)
            {
                魔物刷新管理器.Instance.CreateAkuma("雷史莱姆", false, lineNum, transform.position);
            }
        }

        GoToPool();
    }
}
