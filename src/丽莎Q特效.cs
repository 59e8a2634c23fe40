/*
 * Effect fixed to 雷 element, amount 1, poise damage 1; ClearAtkNum resets the inherited attackNum
 * counter.
 */
using DG.Tweening;
using UnityEngine;

public class 丽莎Q特效 : 效果物体基类
{
    protected override Element Element => Element.雷;
    protected override int ElementAmount => 1;
    protected override int PoiseDamage => 1;

    public void ClearAtkNum()
    {
        attackNum = 0;
    }
}
