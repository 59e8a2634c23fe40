/*
 * 深渊法师 variant with attack element Element.火. A repeating timer calls Shoot, which only starts the
 * shared aiming step. ShootBullet then sends a 火龙 from the enemy at speed -400 toward the chosen
 * grid. Shield hits deal extra damage scaled by the hitting element.
 */
using System.Collections.Generic;
using UnityEngine;

public class 火深渊法师 : 深渊法师基类
{
    public int 火龙伤害;
    public float 射击间隔;

    protected override Element Element_A => Element.火;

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

    private Vector3 CreateBulletOffsetPos = new Vector3(0,0);

    public override void OnHurtShield_(float hurtValue, Element hurtElement, int ElementAmount, int poiseDamage)
    {
        // Element.水 doubles the multiplier and clears 水 from the shield, and 冰 gives 1 and clears
        // 冰. 火 gives 0, and unlisted elements keep 0.
        float correctMagnification = 0;
        switch (hurtElement)
        {
            case Element.水:
                correctMagnification = 2f;
                Shield.ElementOnBody.Remove(Element.水);
                break;
            case Element.雷:
                correctMagnification = 1f;
                break;
            case Element.冰:
                correctMagnification = 1f;
                Shield.ElementOnBody.Remove(Element.冰);
                break;
            case Element.风:
                correctMagnification = 1f;
                break;
            case Element.岩:
                correctMagnification = 1f;
                break;
            case Element.火:
                correctMagnification = 0;
                break;
        }

        // An amount of 0 leaves the multiplier as it is; any other amount scales it, e.g. 水 with
        // amount 2 gives 4.
        if (ElementAmount != 0)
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
            子弹基类 火龙 = ObjectPoolManager.Instance.GetObject(Singleton<GameManager>.Instance.GameConf.火深渊法师的火龙.name, Singleton<GameManager>.Instance.GameConf.火深渊法师的火龙.gameObject).GetComponent<子弹基类>();
            // Aims 0.1 right of the chosen grid's Position.
            Vector3 Offset = targetGrid.Position + new Vector3(0.1f, 0);
            火龙.Init(火龙伤害, transform.position + CreateBulletOffsetPos, -400, (int)CurrGrid.Point.y, false, Offset, null, this);
            targetGrid = null;
        }
    }
}
