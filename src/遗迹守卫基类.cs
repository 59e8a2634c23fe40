/*
 * Base for ruin guards. It uses the 物理 element, a repulse resistance of 0.5 and a 0.25 物理 entry in
 * ElementDamageDef; 遗迹守卫 does not call this OnInit.
 */
using UnityEngine;
using FToolBox;

public abstract class 遗迹守卫基类 : 魔物基类
{
    protected override Element Element_A => Element.物理;

    protected override Vector3 OffsetPos => new Vector3(0, 0.2f);
    protected override AudioClip AttackAudioClip => Singleton<GameManager>.Instance.GameConf.遗迹守卫攻击;

    public override void OnInit()
    {
        repulseResistanceProportion = 0.5f;
        ElementDamageDef[Element.物理] = 0.25f;
    }

}
