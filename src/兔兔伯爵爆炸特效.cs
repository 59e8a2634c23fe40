/*
 * 火 effect, amount 3, poise 20; its first hit spawns a pooled 元素晶球 initialised with 4 at this
 * position, and damage passes through unchanged.
 */
using UnityEngine;

public class 兔兔伯爵爆炸特效 : 效果物体基类
{
    protected override Element Element => Element.火;
    protected override int ElementAmount => 3;
    protected override int PoiseDamage => 20;


    protected override float OnHurtAkuma(float hv, 魔物基类 akuma)
    {
        if (!produceBall)
        {
            Singleton<ObjectPoolManager>.Instance.GetObject(Singleton<GameManager>.Instance.GameConf.元素晶球.name, Singleton<GameManager>.Instance.GameConf.元素晶球).GetComponent<元素晶球>().Init(transform.position, 4);
            produceBall = true;
        }
        return hv;
    }
}
