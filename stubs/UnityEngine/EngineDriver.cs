// Not the engine's API: lets the host and tests drive the engine stand-in (register scenes and assets, make
// prefab assets, step frames on simulated time, deliver input). It also holds the stand-in's frame loop and
// the life-cycle bookkeeping (live objects and components, coroutines, invokes, destroys, scene loads).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineDriver
    {
        public const float FrameTime = 1f / 60f;

        public static Action<string> LogHandler = Console.WriteLine;

        public static bool QuitRequested => s_QuitRequested;

        internal static bool s_QuitRequested;
        internal static long s_Frame;
        private static bool s_Building;
        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<Component> s_Components = new List<Component>();
        private static readonly List<GameObject> s_Prefabs = new List<GameObject>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<InvokeCall> s_Invokes = new List<InvokeCall>();
        private static readonly List<Object> s_PendingDestroy = new List<Object>();
        private static readonly List<(string name, Action build)> s_Scenes = new List<(string, Action)>();
        private static int s_PendingLoad = -1;
        private static AsyncOperation s_PendingOp;

        private sealed class InvokeCall
        {
            public MonoBehaviour target;
            public string name;
            public double due;
            public float repeat;
            public bool cancelled;
        }

        // ---- host API ----

        public static void Reset()
        {
            foreach (GameObject go in s_Objects) MarkDestroyed(go);
            foreach (GameObject go in s_Prefabs) MarkDestroyed(go);
            foreach (Object asset in Resources.s_Assets.Values) asset.m_Destroyed = true;
            s_Objects.Clear();
            s_Components.Clear();
            s_Prefabs.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_PendingDestroy.Clear();
            s_Scenes.Clear();
            s_PendingLoad = -1;
            s_PendingOp = null;
            SceneManager.s_ActiveScene = new Scene(null, -1);
            Resources.s_Assets.Clear();
            Input.s_PendingKeys.Clear();
            Input.s_PendingButtons.Clear();
            Input.EndFrame();
            Input.s_MousePosition = Vector3.zero;
            Time.Reset();
            Screen.Reset();
            PlayerPrefs.Unload();
            s_Frame = 0;
            s_Building = false;
            s_QuitRequested = false;
        }

        public static void RegisterScene(string name, Action build) => s_Scenes.Add((name, build));

        public static void RegisterAsset(string path, Object asset) => Resources.s_Assets[path] = asset;

        public static GameObject CreatePrefab(string name)
        {
            var go = new GameObject(name, true);
            s_Prefabs.Add(go);
            return go;
        }

        public static void Step()
        {
            LoadPending();
            s_Frame++;
            Time.s_RealTime += FrameTime;
            Time.s_Time += FrameTime * Time.timeScale;
            Input.BeginFrame();
            while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + 1e-6)
            {
                Time.s_FixedTime += Time.fixedDeltaTime;
                Time.s_InFixed = true;
                try
                {
                    StartPending();
                    SendToBehaviours("FixedUpdate");
                    Physics2D.Simulate(Time.fixedDeltaTime);
                }
                finally
                {
                    Time.s_InFixed = false;
                }
            }
            StartPending();
            SendToBehaviours("Update");
            RunInvokes();
            RunCoroutines();
            int n = s_Components.Count;
            for (int i = 0; i < n; i++)
            {
                Component c = s_Components[i];
                if (c is IEngineTick tick && IsLiveActive(c))
                {
                    try
                    {
                        tick.EngineTick(Time.deltaTime);
                    }
                    catch (Exception e)
                    {
                        LogException(e);
                    }
                }
            }
            SendToBehaviours("LateUpdate");
            ProcessDestroys();
            Compact();
            Input.EndFrame();
            LoadPending();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !s_QuitRequested; i++) Step();
        }

        public static void PressKey(KeyCode key) => Input.s_PendingKeys.Add(key);

        public static void SetMouseScreenPosition(Vector3 screen) => Input.s_MousePosition = screen;

        public static void PressMouse(int button) => Input.s_PendingButtons.Add(button);

        public static void SetPersistentDataPath(string path)
        {
            Application.s_PersistentDataPath = path;
            PlayerPrefs.Unload();
        }

        public static IEnumerable<GameObject> AllRootObjects()
        {
            var roots = new List<GameObject>();
            foreach (GameObject go in s_Objects)
                if (!go.m_Destroyed && !go.m_IsAsset && go.transform.m_Parent == null) roots.Add(go);
            return roots;
        }

        // ---- for the other stand-in classes ----

        // Components on live active objects (enabled ones, for Behaviours), in creation order.
        internal static IEnumerable<T> LiveComponents<T>()
        {
            for (int i = 0; i < s_Components.Count; i++)
                if (s_Components[i] is T t && IsLiveActive(s_Components[i])) yield return t;
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            for (int i = 0; i < s_Objects.Count; i++)
                if (!s_Objects[i].m_Destroyed && !s_Objects[i].m_IsAsset) yield return s_Objects[i];
        }

        internal static void LogException(Exception e) => LogHandler?.Invoke("Exception: " + e);

        private static bool IsLiveActive(Component c) =>
            !c.m_Destroyed && !c.m_GameObject.m_IsAsset && (!(c is Behaviour b) || b.m_Enabled) && c.m_GameObject.activeInHierarchy;

        private static bool Runs(MonoBehaviour mb) => mb.m_Awoken && IsLiveActive(mb);

        // Start, as the engine calls it before a behaviour's first FixedUpdate, trigger message or Update.
        private static void StartPending()
        {
            int n = s_Components.Count;
            for (int i = 0; i < n; i++)
                if (s_Components[i] is MonoBehaviour mb && !mb.m_Started && Runs(mb))
                {
                    mb.m_Started = true;
                    mb.CallMessage("Start");
                }
        }

        private static void SendToBehaviours(string message)
        {
            int n = s_Components.Count;
            for (int i = 0; i < n; i++)
                if (s_Components[i] is MonoBehaviour mb && mb.m_Started && Runs(mb)) mb.CallMessage(message);
        }

        internal static void RegisterObject(GameObject go) => s_Objects.Add(go);

        internal static void RegisterComponent(Component c) => s_Components.Add(c);

        internal static void MakeAsset(GameObject go)
        {
            go.m_IsAsset = true;
            foreach (Transform child in go.transform.m_Children) MakeAsset(child.m_GameObject);
        }

        // ---- life cycle ----

        // A component just added: Awake and OnEnable at once on a live active object, except while a scene is built.
        internal static void Wake(Component c)
        {
            if (s_Building || c.m_GameObject.m_IsAsset || !(c is MonoBehaviour mb) || !c.m_GameObject.activeInHierarchy) return;
            WakeBehaviour(mb);
        }

        private static void WakeBehaviour(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                mb.CallMessage("Awake");
            }
            if (mb.m_Enabled && !mb.m_OnEnableCalled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
            {
                mb.m_OnEnableCalled = true;
                mb.CallMessage("OnEnable");
            }
        }

        // Wakes the active part of a hierarchy that became active (or was just instantiated).
        internal static void Activate(GameObject go)
        {
            if (s_Building || go.m_IsAsset || go.m_Destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed && go.activeInHierarchy) WakeBehaviour(mb);
            foreach (Transform child in go.transform.m_Children.ToArray()) Activate(child.m_GameObject);
        }

        private static void Deactivate(GameObject go, bool root)
        {
            if (!root && !go.m_ActiveSelf) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb)) continue;
                StopCoroutines(mb);
                if (!mb.m_OnEnableCalled) continue;
                mb.m_OnEnableCalled = false;
                mb.CallMessage("OnDisable");
            }
            foreach (Transform child in go.transform.m_Children.ToArray()) Deactivate(child.m_GameObject, false);
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            if (now) Activate(go);
            else Deactivate(go, true);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.m_Awoken || mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
            if (mb.m_Enabled && !mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = true;
                mb.CallMessage("OnEnable");
            }
            else if (!mb.m_Enabled && mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                mb.CallMessage("OnDisable");
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.m_GameObject;
            if (go != null && go.m_IsAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            s_PendingDestroy.Add(obj);
        }

        private static void ProcessDestroys()
        {
            for (int i = 0; i < s_PendingDestroy.Count; i++)
            {
                Object obj = s_PendingDestroy[i];
                if (obj.m_Destroyed) continue;
                if (obj is GameObject go) DestroyGameObject(go);
                else if (obj is Component c) DestroyComponent(c);
                else obj.m_Destroyed = true;
            }
            s_PendingDestroy.Clear();
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go.activeInHierarchy) Deactivate(go, true);
            SendDestroy(go);
            go.transform.m_Parent?.m_Children.Remove(go.transform);
        }

        private static void SendDestroy(GameObject go)
        {
            if (go.m_Destroyed) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    CancelInvoke(mb, null);
                    if (mb.m_Awoken) mb.CallMessage("OnDestroy");
                }
                c.m_Destroyed = true;
            }
            go.m_Destroyed = true;
            foreach (Transform child in go.transform.m_Children.ToArray()) SendDestroy(child.m_GameObject);
        }

        /// <summary>
        /// A Transform, or a component another one requires, is removed here like any other; Unity
        /// refuses to destroy either and logs an error instead.
        /// </summary>
        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.m_OnEnableCalled)
                {
                    mb.m_OnEnableCalled = false;
                    mb.CallMessage("OnDisable");
                }
                StopCoroutines(mb);
                CancelInvoke(mb, null);
                if (mb.m_Awoken) mb.CallMessage("OnDestroy");
            }
            c.m_GameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        private static void MarkDestroyed(GameObject go)
        {
            foreach (Component c in go.m_Components) c.m_Destroyed = true;
            go.m_Destroyed = true;
            foreach (Transform child in go.transform.m_Children) MarkDestroyed(child.m_GameObject);
        }

        private static void Compact()
        {
            s_Objects.RemoveAll(go => go.m_Destroyed || go.m_IsAsset);
            s_Components.RemoveAll(c => c.m_Destroyed || c.m_GameObject.m_IsAsset);
            s_Coroutines.RemoveAll(c => c.m_Done);
            s_Invokes.RemoveAll(c => c.cancelled);
        }

        // ---- coroutines and invokes ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, System.Collections.IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            s_Coroutines.Add(c);
            c.Advance();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_Coroutines)
                if (c.m_Owner == owner) c.m_Done = true;
        }

        private static void RunCoroutines()
        {
            int n = s_Coroutines.Count;
            for (int i = 0; i < n; i++)
            {
                Coroutine c = s_Coroutines[i];
                if (!c.Ready) continue;
                if (c.m_Owner.m_Destroyed || !c.m_Owner.m_GameObject.activeInHierarchy) c.m_Done = true;
                else c.Advance();
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string name, float time, float repeat) =>
            s_Invokes.Add(new InvokeCall { target = target, name = name, due = Time.Now + time, repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour target, string name)
        {
            foreach (InvokeCall ic in s_Invokes)
                if (ic.target == target && (name == null || ic.name == name)) ic.cancelled = true;
        }

        private static void RunInvokes()
        {
            int n = s_Invokes.Count;
            for (int i = 0; i < n; i++)
            {
                InvokeCall ic = s_Invokes[i];
                if (ic.cancelled || Time.s_Time + 1e-6 < ic.due) continue;
                if (ic.target.m_Destroyed)
                {
                    ic.cancelled = true;
                    continue;
                }
                var m = MonoBehaviour.FindMethod(ic.target.GetType(), ic.name, 0);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + ic.target.GetType().Name + "." + ic.name + " couldn't be called.");
                    ic.cancelled = true;
                    continue;
                }
                if (ic.repeat < 0f) ic.cancelled = true;
                else ic.due += Math.Max(ic.repeat, 1e-4f);
                MonoBehaviour.Call(ic.target, m, null);
            }
        }

        // ---- scenes ----

        internal static int SceneIndex(string name) => s_Scenes.FindIndex(s => s.name == name);

        internal static AsyncOperation RequestLoad(int index)
        {
            if (index < 0 || index >= s_Scenes.Count)
            {
                Debug.LogError("Scene (" + index + ") couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            s_PendingLoad = index;
            s_PendingOp = new AsyncOperation();
            return s_PendingOp;
        }

        private static void LoadPending()
        {
            if (s_PendingLoad < 0) return;
            int index = s_PendingLoad;
            AsyncOperation op = s_PendingOp;
            s_PendingLoad = -1;
            s_PendingOp = null;
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && !go.m_IsAsset && go.transform.m_Parent == null && !go.m_DontDestroy) DestroyGameObject(go);
            Compact();
            var scene = new Scene(s_Scenes[index].name, index);
            SceneManager.s_ActiveScene = scene;
            s_Building = true;
            try
            {
                s_Scenes[index].build();
            }
            finally
            {
                s_Building = false;
            }
            for (int i = 0; i < s_Components.Count; i++)
                if (s_Components[i] is MonoBehaviour mb && !mb.m_Destroyed && !mb.m_GameObject.m_IsAsset && mb.m_GameObject.activeInHierarchy)
                    WakeBehaviour(mb);
            op.isDone = true;
            SceneManager.RaiseSceneLoaded(scene);
        }
    }
}
