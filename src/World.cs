/*
 * Holds the behaviour objects of one world, created once in the constructor.
 * Activator.CreateInstance needs each listed type to have a public parameterless constructor.
 * GetLogicCtrl only searches worlds held in WorldManager.Worlds.
 */
using System;
using System.Collections.Generic;
using qtools;

/// <summary>
/// 世界：创建时按脚本执行顺序（数据、逻辑、消息）实例化列出的类型并持有它们，销毁时一并释放
/// </summary>
public abstract class World
{
    private readonly List<object> _behaviours = new List<object>();

    protected World(IBehaviourExecution execution)
    {
        foreach (Type[] types in new[] { execution.GetDataBehaviourExecution(), execution.GetLogicBehaviourExecution(), execution.GetMsgBehaviourExecution() })
        {
            foreach (Type type in types)
            {
                _behaviours.Add(Activator.CreateInstance(type));
            }
        }
    }

    internal void Destroy()
    {
        // This only drops the references. Nothing is called on the instances.
        _behaviours.Clear();
    }

    /// <summary>
    /// 在已创建的世界中（后创建的优先）查找逻辑类实例，没有则返回null
    /// </summary>
    public static T GetLogicCtrl<T>() where T : class
    {
        for (int i = WorldManager.Worlds.Count - 1; i >= 0; i--)
        {
            foreach (object behaviour in WorldManager.Worlds[i]._behaviours)
            {
                // The first match wins, so within one world the instance created earlier is
                // returned before a later instance of the same type.
                if (behaviour is T ctrl)
                {
                    return ctrl;
                }
            }
        }

        return null;
    }
}
