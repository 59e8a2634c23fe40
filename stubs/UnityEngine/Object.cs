// Stand-in for UnityEngine's Object (Unity engine, not available here): name, Unity null after destruction,
// Instantiate (hierarchy clone with serialized fields copied and inner references remapped), Destroy at the
// end of the frame, DontDestroyOnLoad and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name = "";
        internal bool m_Destroyed;

        public string name { get => GetName(); set => SetName(value); }

        internal virtual string GetName() => m_Name;
        internal virtual void SetName(string value) { m_Name = value; }

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }

        /// <summary>
        /// Identity hash of the C# object here; Unity returns the object's instance ID instead.
        /// </summary>
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
                return;
            }
            EngineDriver.QueueDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            // A child object marks its whole root here without any message; Unity logs a warning
            // that DontDestroyOnLoad only works for root objects.
            go.transform.root.gameObject.m_DontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in EngineDriver.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T found) return found;
                foreach (Component c in go.m_Components)
                    if (c is T t && !c.m_Destroyed) return t;
            }
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object =>
            (T)Clone(original, null, null, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            (T)Clone(original, parent, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Clone(original, parent, position, rotation);

        // Without a position the clone keeps the original's local placement under the parent, or its world
        // placement at the root.
        private static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (source == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopySerialized(original, copy, map);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var pairs = new List<(Component, Component)>();
            GameObject clone = CloneTree(source, map, pairs);
            foreach ((Component from, Component to) in pairs) CopySerialized(from, to, map);
            clone.name = source.name + "(Clone)";
            Transform t = clone.transform, s = source.transform;
            if (parent == null)
            {
                t.m_LocalPosition = s.position;
                t.m_LocalRotation = s.rotation;
            }
            else t.SetParent(parent, false);
            if (position.HasValue)
            {
                t.position = position.Value;
                t.rotation = rotation.Value;
            }
            EngineDriver.Activate(clone);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(source.name);
            go.tag = source.tag;
            go.m_ActiveSelf = source.m_ActiveSelf;
            if (source.transform is RectTransform) go.AddComponent<RectTransform>();
            go.transform.CopyLocal(source.transform);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.m_Components.ToArray())
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy = go.AddComponentInternal(c.GetType(), false);
                if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in source.transform.m_Children.ToArray())
            {
                if (child.gameObject.m_Destroyed) continue;
                GameObject childClone = CloneTree(child.gameObject, map, pairs);
                childClone.transform.AttachTo(go.transform);
            }
            return go;
        }

        private static void CopySerialized(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!IsSerializable(f.FieldType, true)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, depth));
                }
            }
        }

        private static bool IsSerializable(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return allowCollection && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return allowCollection && IsSerializable(t.GetGenericArguments()[0], false);
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
            if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Assembly == typeof(object).Assembly || t.Assembly == typeof(Object).Assembly) return false;
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        private static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
                return value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value;
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return value;
            if (type.IsArray)
            {
                Type e = type.GetElementType();
                var src = (Array)value ?? Array.CreateInstance(e, 0);
                Array arr = Array.CreateInstance(e, src.Length);
                for (int i = 0; i < src.Length; i++) arr.SetValue(CopyValue(src.GetValue(i), e, map, depth), i);
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type e = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                if (value != null)
                    foreach (object item in (IList)value) list.Add(CopyValue(item, e, map, depth));
                return list;
            }
            if (type.Assembly == typeof(Object).Assembly) return value;
            if (depth >= 10) return value;
            object copy = type.IsValueType || type.GetConstructor(Type.EmptyTypes) == null
                ? RuntimeHelpers.GetUninitializedObject(type)
                : Activator.CreateInstance(type);
            if (value != null) CopySerialized(value, copy, map, depth + 1);
            return copy;
        }
    }
}
