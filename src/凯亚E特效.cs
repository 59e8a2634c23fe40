/*
 * 冰 effect, amount 3, poise 6, whose hit may spawn a pooled 元素晶球 and always returns damage
 * unchanged.
 */
using UnityEngine;
/// <summary>
/// E伤害特效
/// </summary>
public class 凯亚E特效 : 效果物体基类
{
    protected override Element Element => Element.冰;
    protected override int ElementAmount => 3;
    protected override int PoiseDamage => 6;

    protected override float OnHurtAkuma(float hv, 魔物基类 akuma)
    {
        if (!produceBall)
        {
            int balls = 3;
            if (character.name.Contains("帆影游风"))
            {
                // The integer Random.Range excludes its max, giving -1, 0 or 1, and only 1 spawns
                // a ball; produceBall stays false otherwise, so on later hits this branch, heal
                // included, runs again until a ball spawns.
                balls = UnityEngine.Random.Range(-1, 2);
                character.Treat(100f);
            }
            if (balls > 0)
            {
                Singleton<ObjectPoolManager>.Instance.GetObject(Singleton<GameManager>.Instance.GameConf.元素晶球.name, Singleton<GameManager>.Instance.GameConf.元素晶球).GetComponent<元素晶球>().Init(transform.position, balls);
                produceBall = true;
            }
        }
        return hv;
    }
}
