/*
 * Holds the list of BaseManagers in registration order and forwards lifecycle calls to each. It is
 * stored in GameWatch.mMainManager, and GameWatch wires its Update, FixedUpdate and LateUpdate to
 * MonoUpdater. Its own counted pause stops every manager except those with IgnorePause. LoadDatas
 * runs each manager's loading one after another inside a coroutine and updates a shared LoadPress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FGameMain
{
    public class MainManager
    {
        //管理暂停使用的字段
        private int _pause = 0;

        //存储所有基础管理器的列表
        private List<BaseManager> mBaseManagers = new List<BaseManager>();

        //专有永久访问的实例
        public static MainManager Instance
        {
            get
            {
                // Returns null until GameWatch is initialized, even if a MainManager object
                // exists.
                if (!GameWatch._initialized)
                {
                    return null;
                }

                return GameWatch.mMainManager;
            }
        }

        private MainManager()
        {
        }

        //加载游戏管理器
        public static MainManager AwakeManager()
        {
            // During GameWatch.Initialize this is still null, so a new instance is returned. After
            // that it returns the stored instance.
            if (Instance != null)
            {
                return Instance;
            }

            return new MainManager();
        }

        //暂停控制
        public bool IsRunning
        {
            // Counted pause with a floor of 0, like GameWatch.IsRunning. For example, false twice
            // and then true once still leaves the managers paused.
            get { return _pause <= 0; }
            set
            {
                if (value)
                    _pause--;
                else
                    _pause++;
                _pause = Mathf.Max(0, _pause);
            }
        }

        //增加一个子游戏管理器
        public void AddManager(BaseManager baseManager)
        {
            // Init runs before the manager joins the list. An EntityManager's OnInit therefore
            // sets its singleton before any tick can reach it.
            baseManager.Init();
            mBaseManagers.Add(baseManager);
        }


        public IEnumerator LoadDatas(LoadPress loadPress, Action complete)
        {
            // CurManagerNum counts from 1. With 3 managers it reads 1, 2 and then 3, each while
            // that manager's LoadData runs.
            loadPress.ManagerCount = mBaseManagers.Count;
            for (int i = 0; i < mBaseManagers.Count; i++)
            {
                loadPress.CurManagerNum = i + 1;

                // Yielding the nested enumerator makes Unity finish this manager's loading before
                // the next manager starts.
                yield return mBaseManagers[i].LoadData(loadPress);
            }

            loadPress.Complete = true;

            complete?.Invoke();
        }

        //移除一个子管理器
        public void RemoveManager(BaseManager baseManager)
        {
            baseManager.Dispose();
            mBaseManagers.Remove(baseManager);
        }

        public void Reset()
        {
            for (int i = 0; i < mBaseManagers.Count; i++)
            {
                mBaseManagers[i].Reset();
            }
        }

        /// <summary>
        /// 每帧更新,渲染级刷新,每帧调用
        /// </summary>
        public void Update(float dt)
        {
            for (var i = 0; i < mBaseManagers.Count; i++)
            {
                // When paused, only managers with IgnorePause are ticked. The same check gates
                // FixedUpdate and LateUpdate.
                if (IsRunning || mBaseManagers[i].IgnorePause)
                {
                    mBaseManagers[i].Update(dt);
                }
            }
        }

        /// <summary>
        /// 物理帧游戏管理器，物理帧的更新
        /// </summary>
        public void FixedUpdate(float dt)
        {
            for (var i = 0; i < mBaseManagers.Count; i++)
            {
                if (IsRunning || mBaseManagers[i].IgnorePause)
                {
                    mBaseManagers[i].FixedUpdate(dt);
                }
            }
        }

        public void LateUpdate()
        {
            for (var i = 0; i < mBaseManagers.Count; i++)
            {
                if (IsRunning || mBaseManagers[i].IgnorePause)
                {
                    mBaseManagers[i].LateUpdate();
                }
            }
        }

        /// <summary>
        /// 释放所有资源
        /// </summary>
        public void Dispose()
        {
            // Managers are disposed in registration order and stay in the list afterwards.
            for (int i = 0; i < mBaseManagers.Count; i++)
            {
                mBaseManagers[i].Dispose();
            }
        }
    }
}
