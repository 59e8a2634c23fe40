/*
 * Base for 丘丘人 casters. A poll every 0.1 s switches a walking or aiming enemy to Aim once it is
 * left of StayX, not frozen, and has a grid in its line. Knockback is ignored while aiming until
 * breakCounter reaches 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class 丘丘萨满基类:丘丘人基类
{
    protected override Element Element_A => Element.物理;

    #region ///丘丘萨满基类函数
    float StayX;

    public override void OnInit()
    {
        // The aim threshold is jittered per enemy, e.g. 7.8 - 0.15 = 7.65.
        StayX = 7.8f + UnityEngine.Random.Range(-0.2f, 0.2f);

        InvokeRepeating("CheckCharge", 0.1f, 0.1f);
        
    }

    private void CheckCharge()
    {
        if (LevelManager.Instance.CurrLVState != LevelState.Fight)
        {
            return;
        }
        if (CurrState == AkumaState.Walk || CurrState == AkumaState.Aim)
        {
            if (!isFrozen && transform.position.x < StayX)
            {
                if (网格管理器.Instance.GetThisLineGridByWorldPos(transform.position, (int)CurrGrid.Point.y,false) != null)
                {
                    CurrState = AkumaState.Aim;
                }
            }
        }
    }

    public override IEnumerator Repulsed(float time, float speed, 角色基类 chara,string tag)
    {
        // Unlike the shooters, this limit stays at 2 in challenge mode.
        if (CurrState != AkumaState.Aim || breakCounter >= 2)
        {
            // The knockback breaks the aim, which would otherwise block it.
            RecoverToWalk();
            yield return StartCoroutine(base.Repulsed(time, speed, chara,tag));
        }
    }
    #endregion
}
