/*
 * 深渊法师 variant with attack element Element.水. A repeating timer calls Shoot, which only starts the
 * shared aiming step. ShootBullet then fires a 水球 from the enemy toward the chosen grid at speed
 * -300. Shield hits deal extra damage scaled by the hitting element.
 */
using System.Collections.Generic;
using UnityEngine;

public class 水深渊法师 : 深渊法师基类
{
    public int 水球伤害;
    public float 射击间隔;

    protected override Element Element_A => Element.水;

    public override void OnInit_()
    {
        //挑战模式射击间隔调低
        if (PlayerManager.Instance.challengeMode)
        {
            // Challenge mode replaces the inspector interval with 5 seconds.
            射击间隔 = 5f;
        }

        //射击
        InvokeRepeating("Shoot", UnityEngine.Random.Range(10, 20), 射击间隔);
    }

    private Vector3 CreateBulletOffsetPos = new Vector3(0, 0);

    public override void OnHurtShield_(float hurtValue, Element hurtElement, int ElementAmount, int poiseDamage)
    {
        // Element.草 doubles the multiplier, Element.水 gives 0, and the other listed elements give
        // 1. A 火 hit also clears 火 from the shield. Unlisted elements keep 0.
        float correctMagnification = 0;
        switch (hurtElement)
        {
            case Element.草:
                correctMagnification = 2f;
                break;
            case Element.雷:
                correctMagnification = 1f;
                break;
            case Element.冰:
                correctMagnification = 1f;
                break;
            case Element.火:
                correctMagnification = 1f;
                Shield.ElementOnBody.Remove(Element.火);
                break;
            case Element.风:
                correctMagnification = 1f;
                break;
            case Element.岩:
                correctMagnification = 1f;
                break;
            case Element.水:
                correctMagnification = 0f;
                break;
        }

        // Only a positive amount scales the multiplier; an amount of 0 or less leaves it as it is.
        if (ElementAmount > 0)
            correctMagnification *= ElementAmount;

        Shield.OnHurt(maxHp * 5 / 30 * correctMagnification, hurtElement, ElementAmount, poiseDamage);
    }

    private void Shoot()
    {
        StartShootAnimation();
    }

    protected void ShootBullet()
    {
        if (targetGrid != null && CurrState != AkumaState.Paralyzed)
        {
            子弹基类 水球 = ObjectPoolManager.Instance.GetObject(Singleton<GameManager>.Instance.GameConf.水深渊法师的水球.name, Singleton<GameManager>.Instance.GameConf.水深渊法师的水球.gameObject).GetComponent<子弹基类>();
            Vector3 Offset = targetGrid.Position + new Vector3(0.1f, 0);
            水球.Init(水球伤害, transform.position + CreateBulletOffsetPos, -300, (int)CurrGrid.Point.y, false, Offset, null, this);
            // After clearing targetGrid, a later call fires nothing until StartShootAnimation
            // picks a new grid.
            targetGrid = null;
        }
    }
}
