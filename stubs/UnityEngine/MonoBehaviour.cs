// Stand-in for UnityEngine's MonoBehaviour (Unity engine, not available here): coroutines, Invoke by method name
// on scaled time, and the message sending the engine does (methods found by name, private and inherited too).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_OnEnableCalled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return EngineDriver.StartCoroutine(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.m_Owner == this) routine.m_Done = true;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in EngineDriver.s_Coroutines)
                if (c.m_Owner == this && c.m_Root == routine) c.m_Done = true;
        }

        public void StopAllCoroutines() => EngineDriver.StopCoroutines(this);

        public void Invoke(string methodName, float time) => EngineDriver.AddInvoke(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            EngineDriver.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke() => EngineDriver.CancelInvoke(this, null);

        public void CancelInvoke(string methodName) => EngineDriver.CancelInvoke(this, methodName);

        // Calls the public or private instance method of that name (taking args.Length parameters, or none) on
        // every MonoBehaviour of go, as the engine does for trigger messages and animation events.
        internal static void Send(GameObject go, string method, params object[] args)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                MethodInfo m = FindMethod(mb.GetType(), method, args.Length) ?? FindMethod(mb.GetType(), method, 0);
                if (m != null) Call(mb, m, m.GetParameters().Length == 0 ? null : args);
            }
        }

        // An animation event: the method of that name gets the event's int parameter or the AnimationEvent
        // itself, matching its own parameter type, or nothing.
        internal static void SendAnimationEvent(GameObject go, AnimationEvent e)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                MethodInfo m = FindMethod(mb.GetType(), e.functionName, 1) ?? FindMethod(mb.GetType(), e.functionName, 0);
                if (m == null) continue;
                object[] args = null;
                if (m.GetParameters().Length == 1)
                {
                    Type p = m.GetParameters()[0].ParameterType;
                    object arg = p == typeof(int) ? e.intParameter : p == typeof(AnimationEvent) ? e : null;
                    args = new[] { arg };
                }
                Call(mb, m, args);
            }
        }

        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            if (s_Methods.TryGetValue((type, name, parameterCount), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
                if (found != null) break;
            }
            s_Methods[(type, name, parameterCount)] = found;
            return found;
        }

        // Calls a message method as the engine does: an exception is logged and the frame goes on.
        internal static object Call(MonoBehaviour target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (Exception e)
            {
                EngineDriver.LogException(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e);
                return null;
            }
        }

        internal bool CallMessage(string name)
        {
            MethodInfo m = FindMethod(GetType(), name, 0);
            if (m == null) return false;
            object result = Call(this, m, null);
            if (result is IEnumerator routine && name == "Start") StartCoroutine(routine);
            return true;
        }
    }
}
