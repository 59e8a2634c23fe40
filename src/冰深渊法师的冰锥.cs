/*
 * An enemy Element.冰 projectile that can hit air targets. It returns to the pool when it hits a
 * 角色基类, and it ends through OnDead once it falls below targetPos_.y.
 */
using UnityEngine;

public class 冰深渊法师的冰锥 : 子弹基类
{
    protected override Element Element => Element.冰;
    protected override int elementAmount => 1;
    protected override int poiseDamage => 1;

    public Vector3 targetPos_;

    private void Start()
    {
        canHurtAir = true;
    }

    protected override void OnHitChar(角色基类 chara)
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.冰元素箭命中, 0.5f);
        GoToPool();
    }

    private void Update()
    {
        // Only the vertical position is compared, so sideways drift does not change when it ends.
        if (transform.position.y < targetPos_.y)
        {
            OnDead();
        }
    }
}
