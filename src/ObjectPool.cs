/*
 * Keeps reusable instances of one prefab. GetObject hands back a queued, deactivated instance when
 * one exists; otherwise it instantiates a new one under the ObjectPoolManager's transform.
 * ReleaseObject deactivates an instance, resets its position and rotation, and queues it. A set
 * mirrors the queue so an object released twice is queued only once.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPool
{
    // 要实例化的预制件
    public GameObject Prefab { get; private set; }
    // 未使用的对象队列
    private Queue<GameObject> inactiveObjects = new Queue<GameObject>();
    // 已释放的对象集合，用于额外检查
    private HashSet<GameObject> releasedObjects = new HashSet<GameObject>();

    public ObjectPool(GameObject prefab)
    {
        if (prefab == null)
        {
            Debug.LogError("预制件不能为 null!");
            return;
        }
        Prefab = prefab;
    }

    /// <summary>
    /// 从对象池中获取一个对象
    /// </summary>
    /// <returns>获取到的游戏对象</returns>
    public GameObject GetObject()
    {
        GameObject obj;
        if (inactiveObjects.Count > 0)
        {
            obj = inactiveObjects.Dequeue();
            releasedObjects.Remove(obj); // 从已释放对象集合中移除
            obj.SetActive(true);
        }
        else
        {
            // 实例化预制件并添加到对象池管理器下
            obj = Object.Instantiate(Prefab, ObjectPoolManager.Instance.transform);
            // The clone is renamed to the prefab's name, dropping the "(Clone)" suffix that Unity
            // appends.
            obj.name = Prefab.name;
        }
        return obj;
    }

    /// <summary>
    /// 将对象释放回对象池
    /// </summary>
    /// <param name="obj">要释放的游戏对象</param>
    public void ReleaseObject(GameObject obj)
    {
        if (obj == null || releasedObjects.Contains(obj))
        {
            return;
        }
        // 重置对象状态
        obj.SetActive(false);
        obj.transform.position = Vector3.zero;
        obj.transform.rotation = Quaternion.identity;

        inactiveObjects.Enqueue(obj);
        releasedObjects.Add(obj); // 将对象添加到已释放对象集合中
    }
}
