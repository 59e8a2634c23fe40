/*
 * Creates and tracks one instance per window class. PopUpWindow loads the prefab from Resources by
 * class name, parents it under UIRoot, wraps it in a new T and caches it by type; later calls
 * reuse the cached window. Init must run first, because PopUpWindow and SetCanvasCamera both use
 * the UIRoot it finds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UIFrameWork
{
    /// <summary>
    /// 窗口管理：窗口预制体为Resources下的"UI/窗口类名"，实例化在名为UIRoot的物体下，每种窗口只创建一次
    /// </summary>
    public class UIModule
    {
        public static UIModule Ins { get; } = new UIModule();

        private readonly Dictionary<Type, WindowBase> _windows = new Dictionary<Type, WindowBase>();
        private Transform _uiRoot;

        /// <summary>
        /// 找到UIRoot并让它所在的根物体（GameEnter、UI相机与UIRoot同在其下）跨场景保留，窗口因此只创建一次
        /// </summary>
        public void Init()
        {
            // Empties the cache, so windows created earlier are forgotten while their objects stay
            // under UIRoot.
            _windows.Clear();
            _uiRoot = GameObject.Find("UIRoot").transform;
            Object.DontDestroyOnLoad(_uiRoot.root.gameObject);
        }

        public void SetCanvasCamera(Camera camera)
        {
            _uiRoot.GetComponent<Canvas>().worldCamera = camera;
        }

        /// <summary>
        /// 第一次打开时加载并创建窗口（OnAwake），隐藏着的窗口显示出来（OnShow），并置于最上层
        /// </summary>
        public T PopUpWindow<T>() where T : WindowBase, new()
        {
            T window = GetWindow<T>();
            if (window == null)
            {
                GameObject go = Object.Instantiate(Resources.Load<GameObject>("UI/" + typeof(T).Name), _uiRoot);
                go.name = typeof(T).Name;
                window = new T { gameObject = go, transform = go.transform };
                _windows.Add(typeof(T), window);
                window.OnAwake();
            }

            window.Show();
            return window;
        }

        public void HideWindow<T>() where T : WindowBase
        {
            // Does nothing for a window that was never created.
            GetWindow<T>()?.HideWindow();
        }

        //未创建过的窗口返回null
        public T GetWindow<T>() where T : WindowBase
        {
            _windows.TryGetValue(typeof(T), out WindowBase window);
            // as T gives null for a missing entry; PopUpWindow keys each window by typeof(T), so a
            // stored entry always matches.
            return window as T;
        }
    }
}
