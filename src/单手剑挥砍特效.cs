/*
 * 物理 slash effect, amount 1, poise 5.
 */
using UnityEngine;

public class 单手剑挥砍特效 : 效果物体基类
{
    protected override Element Element => Element.物理;
    protected override int ElementAmount => 1;
    protected override int PoiseDamage => 5;
    protected override float OnHurtAkuma(float hv, 魔物基类 akuma)
    {
        if (character == null)
        {
            Destroy();
        }
        else if (character.TryGetComponent<旅行者>(out var traveller) && akuma.Hp < akuma.maxHp * 0.5f && Singleton<PlayerManager>.Instance.TravllerWeapon == "天空之刃")
        {
            // Bonus 物理 hit of 20% atk only when the owner has 旅行者, wields 天空之刃, and the target is
            // under half max Hp.
            akuma.Hurt(0.2f * atk, Element.物理, 1, 1, "天空之刃");
        }
        return hv;
    }
}
