/*
 * Rises two units per second for half a second, then adds num to the player's charging value and
 * destroys itself. Destroy is added to LevelManager's level-over list in Init and removed again
 * before the object is destroyed.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 元素晶球：为元素爆发充能
/// </summary>
public class 元素晶球 : MonoBehaviour
{
    public void Init(Vector3 pos, int num)
    {
        transform.position = pos;
        Singleton<LevelManager>.Instance.AddLevelOverActionLins(Destroy);
        StartCoroutine(Collect(num));
    }

    // 跳起后充能
    IEnumerator Collect(int num)
    {
        float elapsedTime = 0;
        while (elapsedTime < 0.5f)
        {
            elapsedTime += Time.deltaTime;
            transform.position += new Vector3(0, Time.deltaTime * 2);
            yield return null;
        }
        Singleton<PlayerManager>.Instance.ChargingValue += num;
        Destroy();
    }

    private void Destroy()
    {
        Singleton<LevelManager>.Instance.RemoveLevelOverActionLins(Destroy);
        Destroy(gameObject);
    }
}
