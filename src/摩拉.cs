/*
 * Rises two units per second for half a second, then plays the pickup sound, adds num to the mora
 * count, refreshes the mora display and destroys itself. Destroy is added to LevelManager's
 * level-over list in Init and removed again before the object is destroyed, so the list never
 * keeps the method of a destroyed coin.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 击败魔物或凯瑟琳给的摩拉
/// </summary>
public class 摩拉 : MonoBehaviour
{
    public void Init(Vector3 pos, int num)
    {
        transform.position = pos;
        Singleton<LevelManager>.Instance.AddLevelOverActionLins(Destroy);
        StartCoroutine(Collect(num));
    }

    // 跳起后收入背包
    IEnumerator Collect(int num)
    {
        float elapsedTime = 0;
        while (elapsedTime < 0.5f)
        {
            elapsedTime += Time.deltaTime;
            transform.position += new Vector3(0, Time.deltaTime * 2);
            yield return null;
        }
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.点击摩拉, 1f);
        Singleton<BagManager>.Instance.MoraNum.Value += num;
        UIManager.Instance.UpdateMoraNum();
        Destroy();
    }

    private void Destroy()
    {
        Singleton<LevelManager>.Instance.RemoveLevelOverActionLins(Destroy);
        Destroy(gameObject);
    }
}
