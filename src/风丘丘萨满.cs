/*
 * Caster whose Cast plays two sounds and sends a pooled 龙卷风 toward a point 10 units to its left,
 * at speed -300. The 龙卷风 starts 0.5 right of the enemy.
 */
using UnityEngine;

public class 风丘丘萨满 : 丘丘萨满基类
{
    public int 龙卷风伤害;

    Vector3 createArrowOffsetPos = new Vector3(0.5f, 0);

    private void Cast()
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.风丘丘萨满发射龙卷风,1f);
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.丘丘萨满吟诵,0.5f);
        // Pooled under a literal key string rather than under the prefab's name.
        风丘丘萨满的龙卷风 龙卷风 = ObjectPoolManager.Instance.GetObject("风丘丘萨满的龙卷风", Singleton<GameManager>.Instance.GameConf.风丘丘萨满的龙卷风).GetComponent<风丘丘萨满的龙卷风>();
        Vector3 targetPosOff = new Vector3(transform.position.x - 10, transform.position.y);
        龙卷风.Init(龙卷风伤害, transform.position + createArrowOffsetPos, -300, (int)CurrGrid.Point.y, false, targetPosOff, null, this);
    }
}
