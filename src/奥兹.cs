/*
 * An Element.雷 projectile that passes through 魔物基类 targets. Each hit moves it toward the target's
 * side at maxPenetrationDistance units per second for that frame, and it returns to the pool once
 * it is farther than maxPenetrationDistance from startPos. Shield hits do nothing.
 */
using UnityEngine;

public class 奥兹 : 子弹基类
{
    protected override Element Element => Element.雷;
    protected override int elementAmount => 1;
    protected override int poiseDamage => 1;

    protected override void OnHitAkuma(魔物基类 akuma)
    {
        Penetrate(akuma);
    }

    protected override void OnHitShield(盾牌基类 shield) { }

    private void Penetrate(魔物基类 target)
    {
        Vector2 dirVector = Vector2.right;
        // A target at the same x counts as being to the right.
        if (target.transform.position.x < transform.position.x)
        {
            dirVector = -Vector2.right;
        }

        // At 60 frames per second this step is 10/60, about 0.17 units.
        transform.Translate(dirVector * maxPenetrationDistance * Time.deltaTime);

        // 如果子弹已经穿透的距离大于允许范围，那么就销毁它
        if (Vector2.Distance(startPos, transform.position) > maxPenetrationDistance)
        {
            GoToPool();
        }
    }

    private float maxPenetrationDistance = 10f; // 最大穿透距离
}
