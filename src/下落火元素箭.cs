/*
 * A falling Element.火 projectile with poise damage 2 that can hit air targets. Hitting a 魔物基类 or a
 * shield plays a hit sound and returns it to the pool, and it ends through OnDead once it falls
 * below targetPos_.
 */
using UnityEngine;

public class 下落火元素箭 : 子弹基类
{
    protected override Element Element => Element.火;
    protected override int elementAmount => 1;
    protected override int poiseDamage => 2;

    /// <summary>
    /// Public and not set here; only its y is read, as the height below which the projectile ends.
    /// </summary>
    public Vector3 targetPos_;

    private void Start()
    {
        canHurtAir = true;
    }

    protected override void OnHitAkuma(魔物基类 akuma)
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.火元素箭命中, 0.5f);

        GoToPool();
    }

    protected override void OnHitShield(盾牌基类 shield)
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.火元素箭命中, 0.3f);
        GoToPool();
    }

    private void Update()
    {
        if (transform.position.y < targetPos_.y)
        {
            OnDead();
        }
    }
}
