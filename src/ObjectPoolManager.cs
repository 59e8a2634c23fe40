/*
 * Maps string keys to ObjectPool instances, creating a pool the first time a key reaches GetObject
 * or PrewarmPool. Each key stays bound to the prefab it was created with. A later GetObject with a
 * different prefab logs an error and returns null. ReleaseObject ignores keys that never had a
 * pool.
 */
using UnityEngine;
using System.Collections.Generic;

public class ObjectPoolManager : Singleton<ObjectPoolManager>
{
    // 存储不同预制件的对象池
    private Dictionary<string, ObjectPool> pools = new Dictionary<string, ObjectPool>();

    /// <summary>
    /// 从对象池中获取对象
    /// </summary>
    /// <param name="key">对象池的键</param>
    /// <param name="prefab">对应的预制件</param>
    /// <returns>获取到的游戏对象</returns>
    public GameObject GetObject(string key, GameObject prefab)
    {
        if (pools.TryGetValue(key, out ObjectPool pool))
        {
            if (pool.Prefab != prefab)
            {
                Debug.LogError($"键 {key} 对应的预制件不匹配！");
                return null;
            }
        }
        else
        {
            pools[key] = new ObjectPool(prefab);
        }
        return pools[key].GetObject();
    }

    /// <summary>
    /// 将对象释放回对象池
    /// </summary>
    /// <param name="key">对象池的键</param>
    /// <param name="obj">要释放的游戏对象</param>
    public void ReleaseObject(string key, GameObject obj)
    {
        if (obj == null || !pools.ContainsKey(key))
        {
            return;
        }
        pools[key].ReleaseObject(obj);
    }

    /// <summary>
    /// 预先生成一定数量的对象并放入对象池
    /// </summary>
    /// <param name="key">对象池的键</param>
    /// <param name="prefab">对应的预制件</param>
    /// <param name="count">要预先生成的对象数量</param>
    public void PrewarmPool(string key, GameObject prefab, int count)
    {
        if (!pools.ContainsKey(key))
        {
            pools[key] = new ObjectPool(prefab);
        }

        List<GameObject> objs = new List<GameObject>();
        // Every object is taken out before any is returned, so queued ones are reused first and
        // only the shortfall is instantiated. For example, with 2 queued and a count of 5, three
        // are created and 5 end up queued. A count of zero or less does nothing.
        for (int i = 0; i < count; i++)
        {
            objs.Add(pools[key].GetObject());
        }
        foreach (GameObject obj in objs)
        {
            pools[key].ReleaseObject(obj);
        }
    }
}
