using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Builds objects as the editor's scenes and prefabs held them: a component on a named object,
    /// and each serialized reference field of it filled with a child object named after the field
    /// that carries the component the field's type needs. Short tables add what the code looks up
    /// beyond the fields (extra components, children found by name).
    /// </summary>
    public static class Builder
    {
        public static readonly Assembly GameAssembly = typeof(GameConf).Assembly;

        // The concrete component a field of an abstract or base engine type gets.
        static readonly Dictionary<Type, Type> Concrete = new Dictionary<Type, Type>
        {
            { typeof(Collider2D), typeof(BoxCollider2D) },
            { typeof(Renderer), typeof(SpriteRenderer) },
            { typeof(Graphic), typeof(Image) },
            { typeof(TMP_Text), typeof(TextMeshProUGUI) },
        };

        // Components a field's object carries besides the one its type names ("Class.field").
        public static readonly Dictionary<string, Type[]> Extra = new Dictionary<string, Type[]>
        {
            { "GameEnter.uiCamera", new[] { typeof(Camera) } },
            { "GameEnter.UIRoot", new[] { typeof(RectTransform), typeof(Canvas) } },
            { "ShopWindowDataComponent.BuyBuyButton", new[] { typeof(Button) } },
            { "GalleryWindowDataComponent.ItemGameObject", new[] { typeof(GalleryItem), typeof(Button) } },
            { "ShopWindowDataComponent.ItemGameObject", new[] { typeof(ShopItem), typeof(Button) } },
            { "InstructionWindowDataComponent.ItemGameObject", new[] { typeof(Button) } },
        };

        // The story levels' places on the maps, named after their levels (index = LevelInfo Id).
        public static readonly string[] MapLevels = Enumerable.Range(1, 20).Select(i => "1-" + i).ToArray();

        // Children the code finds by name under a field's object ("Class.field" → name, components).
        public static readonly Dictionary<string, (string Name, Type[] Components)[]> Children = new Dictionary<string, (string, Type[])[]>
        {
            { "GalleryWindowDataComponent.CardImage", new[] { ("GalleryItem", new[] { typeof(GalleryItem) }) } },
            { "InstructionWindowDataComponent.ItemGameObject", new[] { ("Text", new[] { typeof(Text) }) } },
            { "ShopWindowDataComponent.BuyBuyButton", new[] { ("Text", new[] { typeof(Text) }) } },
            { "MapWindowDataComponent.LevelsTransform", MapLevels.Select(n => (n, new[] { typeof(Button), typeof(Image) })).ToArray() },
        };

        // Inspector values of a field's component ("Class.field"): the difficulty sliders step 1 to 4.
        public static readonly Dictionary<string, Action<Component>> Values = new Dictionary<string, Action<Component>>
        {
            { "MapWindowDataComponent.ModeSliderSlider", c => Range((Slider)c, 1, 4) },
            { "OptionWindowDataComponent.ModeSliderSlider", c => Range((Slider)c, 1, 4) },
        };

        // Parts the code shows or hides as a group ("Class.group" → part fields): their objects go inside the group's.
        public static readonly Dictionary<string, string[]> Groups = new Dictionary<string, string[]>
        {
            { "GalleryItem.monster", new[] { "monsterName", "monsterImg" } },
            { "GalleryItem.charactar", new[] { "charaImg", "charaElementImg" } },
            { "血条.整体", new[] { "黑底", "血条缓冲条", "血量条", "盾条", "盾条缓冲条", "盾图标", "盾数字" } },
        };

        /// <summary>Puts the objects of c's group parts inside their group's object.</summary>
        public static void Group(Component c)
        {
            foreach (var (key, parts) in Groups)
                if (key.StartsWith(c.GetType().Name + "."))
                    foreach (string part in parts)
                        FieldObject(c, part).transform.SetParent(FieldObject(c, key.Substring(key.IndexOf('.') + 1)).transform, false);
        }

        static GameObject FieldObject(Component c, string field)
        {
            object value = c.GetType().GetField(field).GetValue(c);
            return value as GameObject ?? ((Component)value).gameObject;
        }

        static void Range(Slider slider, float min, float max)
        {
            slider.minValue = min;
            slider.maxValue = max;
        }

        /// <summary>
        /// A new object under parent (a root if null) with the given components, each wired.
        /// Under an asset (prefab) the object is an asset too.
        /// </summary>
        public static GameObject Object(string name, Transform parent, bool asset, params Type[] components)
        {
            GameObject go = asset ? EngineDriver.CreatePrefab(name) : new GameObject(name);
            if (parent != null)
                go.transform.SetParent(parent, false);
            foreach (Type t in components)
                Add(go, t, asset);
            return go;
        }

        /// <summary>
        /// The object's component of that type, added and wired if missing (refs false: only
        /// value fields, no child objects for references).
        /// </summary>
        public static Component Add(GameObject go, Type type, bool asset, int depth = 0, bool refs = true)
        {
            if (Concrete.TryGetValue(type, out Type concrete))
                type = concrete;
            Component c = Get(go, type);
            if (c != null)
                return c;
            c = (Component)AddMethod.MakeGenericMethod(type).Invoke(go, null);
            Wire(c, asset, depth, null, refs);
            return c;
        }

        public static Component Get(GameObject go, Type type)
        {
            return go.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType);
        }

        static readonly MethodInfo AddMethod = typeof(GameObject).GetMethods()
            .First(m => m.Name == "AddComponent" && m.IsGenericMethodDefinition && m.GetParameters().Length == 0);

        /// <summary>
        /// Fills the game-defined serialized fields of c that are still empty, as the engine's
        /// deserialization and the Inspector references did: lists, strings and plain serializable
        /// objects get empty values, Sprite and AudioClip a blank placeholder, and GameObject or
        /// component references a child named after the field (wired in turn). Fields set by code
        /// rather than in the Inspector can be left out with skip.
        /// </summary>
        public static void Wire(Component c, bool asset, int depth = 0, ICollection<string> skip = null, bool refs = true)
        {
            foreach (FieldInfo f in SerializedFields(c.GetType()))
            {
                if (skip != null && skip.Contains(f.Name))
                    continue;
                if (!refs && (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType)))
                    continue;
                object value = f.GetValue(c);
                if (value is UnityEngine.Object o ? o != null : value != null)
                    continue;
                object made = Make(f.FieldType, f.DeclaringType.Name + "." + f.Name, f.Name, c.transform, asset, depth);
                if (made != null)
                    f.SetValue(c, made);
            }
            if (refs)
                Group(c);
        }

        public static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t.Assembly == GameAssembly; t = t.BaseType)
                chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute)))
                        continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)))
                        continue;
                    yield return f;
                }
        }

        static object Make(Type type, string key, string name, Transform parent, bool asset, int depth)
        {
            if (type == typeof(string))
                return "";
            if (type == typeof(Sprite))
                return Resources.Load<Sprite>(name);
            if (type == typeof(AudioClip))
                return Resources.Load<AudioClip>(name);
            if (type.IsArray)
                return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return Activator.CreateInstance(type);
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (depth > 3)
                    return null;
                GameObject go = Object(name, parent, asset);
                if (Extra.TryGetValue(key, out Type[] extra))
                    foreach (Type t in extra)
                        Add(go, t, asset, depth + 1);
                if (Children.TryGetValue(key, out var children))
                    foreach (var (childName, comps) in children)
                        Object(childName, go.transform, asset, comps);
                if (type == typeof(GameObject))
                    return go;
                if (type == typeof(Transform))
                    return go.transform;
                Component c = Add(go, type, asset, depth + 1);
                if (Values.TryGetValue(key, out Action<Component> set))
                    set(c);
                return c;
            }
            if (type.IsClass && type.IsSerializable && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                return Activator.CreateInstance(type);
            return null;
        }

        /// <summary>The object's Button (added if missing) calls action, as an Inspector On Click entry.</summary>
        public static void Click(GameObject go, UnityAction action)
        {
            ((Button)Add(go, typeof(Button), false)).onClick.AddListener(action);
        }

        /// <summary>The game's class of that name (`·` written `_`), or null.</summary>
        public static Type GameType(string name)
        {
            return name == null ? null : GameAssembly.GetType(name.Replace('·', '_'));
        }
    }
}
