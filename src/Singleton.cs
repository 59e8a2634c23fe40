/*
 * A generic base for manager components that are reached through a static Instance. The first time
 * it is read, Instance looks for an existing component in the scene and, if none is found, creates
 * a GameObject named after the type and keeps it across scene loads. Awake keeps the first
 * instance and destroys any later duplicate.
 */
using UnityEngine;

/// <summary>
/// 全局管理器
/// </summary>
/// <typeparam name="T"></typeparam>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
 
    //静态属性，其他类通过Instance属性来访问调用
    private static T _instance;
    public static T Instance
    {
        get
        {
            // Unity's overloaded == also treats a destroyed object as null, so a destroyed
            // instance is looked up or created again.
            if (_instance == null)
            {
                _instance = FindObjectOfType<T>();//在场景中查找是否存在该对象的实例
                if (_instance == null)//不存在，创建新的对象并挂载
                {
                    GameObject singleton = new GameObject(typeof(T).Name);
                    _instance = singleton.AddComponent<T>();
                    DontDestroyOnLoad(singleton);
                }
            } 
            return _instance;
        }
    }
    #region 销毁
    //保证每次进入游戏，当前脚本只有一个
    protected virtual void Awake()
    {
        if (_instance != null && _instance != this)
        {
            //在其他生命周期函数中判断是否该脚本已存在
            //已经存在则销毁保留现有的这个（要不然就会有多个）
            Destroy(gameObject);
            return;
        }
        //只有第一个脚本执行，则给该脚本赋值一次
        _instance = this as T;
        DontDestroyOnLoad(gameObject);
    }
    #endregion
}
