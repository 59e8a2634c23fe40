/*
 * Static entry point that creates the hidden MonoUpdater object, the MainManager and the event
 * system. MonoUpdater's Unity loop drives MainManager's Update, FixedUpdate and LateUpdate through
 * registered callbacks. Most calls log an error and do nothing until Initialize has run. A
 * reference-counted pause here stops the whole loop, and LoadManager runs each manager's loading
 * as one coroutine. Dispose tears down the updater, then the managers, then events, after which
 * Initialize may run again.
 */
using System;
using System.Collections;
using UnityEngine;

namespace FGameMain
{
    public static class GameWatch
    {
        /// <summary>
        /// Public and written only by Initialize and Dispose. MainManager.Instance and
        /// EntityManager.AwakeManager check it.
        /// </summary>
        public static bool _initialized = false;
        public static MonoUpdater mUpdater { get; private set; }

        public static MainManager mMainManager;

        public static Camera MainCamera
        {
            get
            {
                // Before initialization there is no updater, so the getter falls back to Unity's
                // Camera.main.
                if (!_initialized)
                {
                    return Camera.main;
                }
                else
                {
                    return mUpdater.MainCamera;
                }
            }
            set
            {
                if (!_initialized)
                {
                    Debug.LogError("未初始化GameWatch");
                    return;
                }

                mUpdater.MainCamera = value;
            }
        }

        public static float mRunningTime
        {
            get { return mUpdater.m_RunningTime; }
        }

        private static int _pause = 0;

        public static bool IsRunning
        {
            // Works as a counter: each false adds one pause and each true removes one, with a
            // floor of 0. For example, false, false, true leaves 1, so the game stays paused. A
            // true when the count is already 0 is ignored.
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

        //初始化
        public static void Initialize()
        {
            if (_initialized)
            {
                return;
            }

            // Set before the steps below, because the callback registration and the MainCamera
            // setter refuse to work while this is false.
            _initialized = true;
            FToolBox.EventMain.AwakeEvent();

            GameObject go = new GameObject("MonoUpdater");
            mUpdater = go.AddComponent<MonoUpdater>();

            // MainManager.AwakeManager checks MainManager.Instance, which returns mMainManager.
            // That field is still null here, so a new MainManager is created.
            mMainManager = MainManager.AwakeManager();

            // 添加调用方法
            AddUpdateCallBack(mMainManager.Update);
            // Each Unity callback on MonoUpdater now ticks every registered manager through
            // MainManager.
            AddFixedUpdateCallBack(mMainManager.FixedUpdate);
            AddLateUpdateCallBack(mMainManager.LateUpdate);
            // Goes through MonoUpdater's setter, which fires OnCameraMainChange only if the camera
            // differs from the stored one.
            MainCamera = Camera.main;


            Debug.Log("游戏核心加载完成");
        }

        public static void AddManager(BaseManager baseManager)
        {
            // Returns without effect before initialization, because MainManager.Instance is null
            // then. The manager's Init runs before it joins the list.
            MainManager.Instance.AddManager(baseManager);
        }

        public static LoadPress LoadManager(Action complete = null)
        {
            LoadPress press = new LoadPress();

            // Loading runs as a coroutine on the MonoUpdater, and the returned press object is
            // filled in as it goes. Callers poll it or pass complete to hear when every manager
            // has loaded.
            StartCoroutine(mMainManager.LoadDatas(press, complete));

            return press;
        }

        public static void Reset(Action complete = null)
        {
            // Reset is synchronous, so complete is invoked only after every manager's OnReset has
            // returned.
            mMainManager.Reset();

            complete?.Invoke();
        }

        //增加FixedUpdate方法
        public static void AddFixedUpdateCallBack(UpdateCallBack callBack)
        {
            if (!_initialized)
            {
                Debug.LogError("尚未初始化，请先初始化");
                return;
            }

            mUpdater.AddFixedUpdateCallBack(callBack);
        }

        //退订FixedUpdate方法
        public static void RemoveFixedUpdateCallBack(UpdateCallBack callBack)
        {
            if (!_initialized)
            {
                Debug.LogError("尚未初始化，请先初始化");
                return;
            }

            mUpdater.RemoveFixedUpdateCallBack(callBack);
        }

        //增加Update方法
        public static void AddUpdateCallBack(UpdateCallBack callBack)
        {
            if (!_initialized)
            {
                Debug.LogError("尚未初始化，请先初始化");
                return;
            }

            // Update callbacks go to MonoUpdater's render slot, which is invoked with
            // Time.deltaTime.
            mUpdater.AddRenderUpdateCallBack(callBack);
        }

        //退订Update方法
        public static void RemoveUpdateCallBack(UpdateCallBack callBack)
        {
            if (!_initialized)
            {
                Debug.LogError("尚未初始化，请先初始化");
                return;
            }

            mUpdater.RemoveRenderUpdateCallBack(callBack);
        }

        //增加LateUpdate方法
        public static void AddLateUpdateCallBack(UpdateCallBackNoTime callBack)
        {
            if (!_initialized)
            {
                Debug.LogError("尚未初始化，请先初始化");
                return;
            }

            mUpdater.AddLateUpdateCallBack(callBack);
        }

        //退订LateUpdate方法
        public static void RemoveLateUpdateCallBack(UpdateCallBackNoTime callBack)
        {
            if (!_initialized)
            {
                Debug.LogError("尚未初始化，请先初始化");
                return;
            }

            mUpdater.RemoveLateUpdateCallBack(callBack);
        }

        //增加Dispose方法
        public static void AddDisposeCallBack(UpdateCallBackNoTime callBack)
        {
            if (!_initialized)
            {
                Debug.LogError("尚未初始化，请先初始化");
                return;
            }

            mUpdater.AddDisposeCallBack(callBack);
        }

        //退订Dispose方法
        public static void RemoveDisposeCallBack(UpdateCallBackNoTime callBack)
        {
            if (!_initialized)
            {
                Debug.LogError("尚未初始化，请先初始化");
                return;
            }

            mUpdater.RemoveDisposeCallBack(callBack);
        }

        public static void AddCameraMainChangeCallBack(CameraCallBack back)
        {
            if (!_initialized)
            {
                Debug.LogError("尚未初始化，请先初始化");
                return;
            }

            mUpdater.OnCameraMainChange += back;
        }

        public static void RemoveCameraMainChangeCallBack(CameraCallBack back)
        {
            if (!_initialized)
            {
                Debug.LogError("尚未初始化，请先初始化");
                return;
            }

            mUpdater.OnCameraMainChange -= back;
        }

        public static Coroutine StartCoroutine(IEnumerator enumerator)
        {
            if (!_initialized)
            {
                Debug.LogError("尚未初始化，请先初始化");
                return null;
            }

            // Coroutines run on the MonoUpdater object. They stop when it is disposed, and they
            // persist across scene loads with it.
            return mUpdater?.StartCoroutine(enumerator);
        }

        public static void StopCoroutine(Coroutine coroutine)
        {
            if (!_initialized)
            {
                Debug.LogError("尚未初始化，请先初始化");
                return;
            }

            if (coroutine == null)
            {
                return;
            }

            mUpdater.StopCoroutine(coroutine);
        }

        //关闭所有协程
        public static void StopAllCoroutine()
        {
            if (!_initialized)
            {
                Debug.LogError("尚未初始化，请先初始化");
                return;
            }

            mUpdater.StopAllCoroutines();
        }

        public static void Dispose()
        {
            if (!_initialized)
            {
                return;
            }

            // 销毁物体
            mUpdater.Dispose();

            // The updater goes first, so Unity stops calling the managers and stops coroutines
            // before the managers are disposed.
            mMainManager.Dispose();
            FToolBox.EventMain.Dispose();
            mMainManager = null;

            _initialized = false;
        }
    }
}
