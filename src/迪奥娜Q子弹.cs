/*
 * An Element.冰 projectile whose 魔物基类 hit, shield hit and OnDead all go through CreateEF. CreateEF
 * places a pooled 迪奥娜Q特效 at its position, carrying this projectile's character and atk, and then
 * pools the projectile.
 */
using UnityEngine;

public class 迪奥娜Q子弹 : 子弹基类
{
    protected override Element Element => Element.冰;
    protected override int elementAmount => 1;
    protected override int poiseDamage => 1;

    protected override void OnHitAkuma(魔物基类 akuma)
    {
        CreateEF();
    }

    protected override void OnHitShield(盾牌基类 shield)
    {
        CreateEF();
    }

    protected override void OnDead()
    {
        CreateEF();
    }

    private void CreateEF()
    {
        Singleton<ObjectPoolManager>
            .Instance.GetObject("迪奥娜Q特效", Singleton<GameManager>.Instance.GameConf.迪奥娜Q特效)
            .GetComponent<迪奥娜Q特效>()
            .Init(transform.position, "character", character, null, atk, 3, 999, "usual");
        GoToPool();
    }
}
