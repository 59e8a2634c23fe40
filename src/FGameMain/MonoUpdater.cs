/*
 * MonoBehaviour that turns Unity's Update, FixedUpdate and LateUpdate messages into calls on
 * delegate slots, and keeps a main-camera reference. It survives scene loads, and after each load
 * it re-reads Camera.main. Every slot is skipped while GameWatch is paused. An exception from a
 * handler is logged, so Unity's loop keeps running.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace FGameMain
{
    public class MonoUpdater : MonoBehaviour
    {
        public CameraCallBack OnCameraMainChange;

        private Camera _mainCamera;

        public Camera MainCamera
        {
            get
            {
                // Unity's null check is also true for a destroyed camera, so a stale reference is
                // replaced by Camera.main.
                if (_mainCamera == null)
                    _mainCamera = Camera.main;

                return _mainCamera;
            }
            set
            {
                // Fires OnCameraMainChange only when the reference actually changes.
                if (_mainCamera != value)
                {
                    _mainCamera = value;
                    OnCameraMainChange?.Invoke(value);
                }
            }
        }

        //槽
        private event UpdateCallBackNoTime m_disposeCallBack;

        private event UpdateCallBack m_fixedCallBack;
        private event UpdateCallBack m_renderCallBack;
        private event UpdateCallBackNoTime m_lateCallBack;
        public float m_RunningTime;

        private void Awake()
        {
            m_RunningTime = 0;
            // Keeps the updater, and so the game loop and its coroutines, alive across scene
            // changes.
            DontDestroyOnLoad(gameObject);
            SceneManager.sceneLoaded += LoadSceneComplete;
        }

        private void Update()
        {
            if (!GameWatch.IsRunning)
            {
                return;
            }

            // An exception in one handler stops the rest of the multicast chain for that frame,
            // but it is logged instead of escaping to Unity.
            try
            {
                m_renderCallBack?.Invoke(Time.deltaTime);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
        }

        private void FixedUpdate()
        {
            if (!GameWatch.IsRunning)
            {
                return;
            }

            try
            {
                m_fixedCallBack?.Invoke(Time.fixedDeltaTime);
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }

            // Adds time only on unpaused fixed steps, so it measures game time. For example, 50
            // steps at 0.02 give 1.0.
            m_RunningTime += Time.fixedDeltaTime;
        }

        private void LateUpdate()
        {
            if (!GameWatch.IsRunning)
            {
                return;
            }

            try
            {
                m_lateCallBack?.Invoke();
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
            }
        }

        public void AddFixedUpdateCallBack(UpdateCallBack callBack)
        {
            // Removing before adding means a callback registered twice is still invoked once per
            // frame.
            m_fixedCallBack -= callBack;
            m_fixedCallBack += callBack;
        }

        public void RemoveFixedUpdateCallBack(UpdateCallBack callBack)
        {
            m_fixedCallBack -= callBack;
        }

        public void AddRenderUpdateCallBack(UpdateCallBack callBack)
        {
            m_renderCallBack -= callBack;
            m_renderCallBack += callBack;
        }

        public void RemoveRenderUpdateCallBack(UpdateCallBack callBack)
        {
            m_renderCallBack -= callBack;
        }

        public void AddLateUpdateCallBack(UpdateCallBackNoTime callBack)
        {
            // The late and dispose slots add directly, so registering the same callback twice
            // makes it run twice.
            m_lateCallBack += callBack;
        }

        public void RemoveLateUpdateCallBack(UpdateCallBackNoTime callBack)
        {
            m_lateCallBack -= callBack;
        }

        public void AddDisposeCallBack(UpdateCallBackNoTime callBack)
        {
            m_disposeCallBack += callBack;
        }

        public void RemoveDisposeCallBack(UpdateCallBackNoTime callBack)
        {
            m_disposeCallBack -= callBack;
        }

        public void Dispose()
        {
            SceneManager.sceneLoaded -= LoadSceneComplete;
            StopAllCoroutines();

            // Dispose callbacks run after coroutines stop and before every slot is cleared and the
            // object is destroyed.
            m_disposeCallBack?.Invoke();

            m_disposeCallBack = null;
            m_fixedCallBack = null;
            m_renderCallBack = null;
            m_lateCallBack = null;

            Destroy(gameObject);
        }

        private void LoadSceneComplete(Scene arg0, LoadSceneMode arg1)
        {
            MainCamera = Camera.main;
        }
    }
}
