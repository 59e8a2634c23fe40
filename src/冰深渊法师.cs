/*
 * 深渊法师 variant with attack element Element.冰. A repeating timer calls Shoot, which only starts the
 * shared aiming step. ShootBullet then drops a 冰锥 from above onto the grid chosen during that
 * step. Shield hits deal extra damage scaled by the hitting element.
 */
using System.Collections.Generic;
using UnityEngine;

public class 冰深渊法师 : 深渊法师基类
{
    public int 冰锥伤害;
    public float 射击间隔;

    protected override Element Element_A => Element.冰;

    public override void OnInit_()
    {
        //挑战模式射击间隔调低
        if (PlayerManager.Instance.challengeMode)
        {
            // Challenge mode replaces the inspector interval with 5 seconds before the timer is
            // set up.
            射击间隔 = 5f;
        }

        //初始化冻结抗性为0
        freezeResistance = 0;

        //射击
        InvokeRepeating("Shoot", UnityEngine.Random.Range(10, 20), 射击间隔);
    }

    private Vector3 CreateBulletOffsetPos = new Vector3(0, 10);

    public override void OnHurtShield_(float hurtValue, Element hurtElement, int ElementAmount, int poiseDamage)
    {
        // This is the multiplier for the extra shield hit. Element.火 doubles it and clears 火 from
        // the shield, and Element.冰 gives 0. Unlisted elements such as 物理 keep 0.
        float correctMagnification = 0;
        switch (hurtElement)
        {
            case Element.火:
                correctMagnification = 2f;
                Shield.ElementOnBody.Remove(Element.火);
                break;
            case Element.雷:
                correctMagnification = 1f;
                break;
            case Element.风:
                correctMagnification = 1f;
                break;
            case Element.岩:
                correctMagnification = 1f;
                break;
            case Element.冰:
                correctMagnification = 0f;
                break;
        }

        if (ElementAmount != 0)
            correctMagnification *= ElementAmount;

        // The extra damage is a thirtieth of the 5×maxHp shield times the multiplier. For example,
        // maxHp 30 hit by 火 with amount 1 gives 30*5/30*2 = 10.
        Shield.OnHurt(maxHp * 5 / 30 * correctMagnification, hurtElement, ElementAmount, poiseDamage);
    }

    private void Shoot()
    {
        StartShootAnimation();
    }

    protected void ShootBullet()
    {
        if (targetGrid!=null&&CurrState != AkumaState.Paralyzed)
        {
            冰深渊法师的冰锥 冰锥 = ObjectPoolManager.Instance.GetObject(Singleton<GameManager>.Instance.GameConf.冰深渊法师的冰锥.name, Singleton<GameManager>.Instance.GameConf.冰深渊法师的冰锥).GetComponent<冰深渊法师的冰锥>();
            Vector3 Offset = targetGrid.Position+ new Vector3(0.1f, 0);
            // The 冰锥 spawns at height 15 above the target x and aims one unit below the target.
            // Clearing targetGrid makes each aim fire only once.
            冰锥.Init(冰锥伤害, new Vector3(Offset.x, 15), -500, (int)CurrGrid.Point.y, false, Offset + Vector3.down, null, this);
            冰锥.targetPos_ = Offset;
            targetGrid = null;
        }
    }
}
