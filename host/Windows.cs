using System;
using System.Reflection;
using UIFrameWork;
using UnityEngine;
using UnityEngine.Events;

namespace Host
{
    /// <summary>The window prefabs UIModule loads from "UI/&lt;WindowName&gt;", and the hall's OpenHallWindow buttons.</summary>
    public static class Windows
    {
        static readonly Type[] WindowComponents =
        {
            typeof(HallWindowDataComponent), typeof(MapWindowDataComponent), typeof(GalleryWindowDataComponent),
            typeof(InstructionWindowDataComponent), typeof(ShopWindowDataComponent), typeof(OptionWindowDataComponent),
            typeof(RewardWindowDataComponent),
        };

        /// <summary>Builds each window prefab (root carrying its DataComponent) and registers it.</summary>
        public static void Register()
        {
            foreach (Type t in WindowComponents)
            {
                string name = t.Name.Replace("DataComponent", "");
                GameObject root = EngineDriver.CreatePrefab(name);
                Layout(Builder.Add(root, t, true));
                EngineDriver.RegisterAsset("UI/" + name, root);
            }
        }

        /// <summary>
        /// What the editor's layout nested: the map's background and level buttons inside the scroll
        /// view's content (the pan moves their parent), the buttons spread along the map; a list's
        /// item template inside its scroll view.
        /// </summary>
        static void Layout(Component data)
        {
            if (data is MapWindowDataComponent map)
            {
                Transform content = Builder.Object("Content", map.LevelMapScrollRect.transform, true).transform;
                map.BgGameObject.transform.SetParent(content, false);
                map.LevelsTransform.SetParent(content, false);
                for (int i = 0; i < map.LevelsTransform.childCount; i++)
                    map.LevelsTransform.GetChild(i).localPosition = new Vector3(2 * i, 0, 0);
            }
            FieldInfo list = data.GetType().GetField("ListScrollRect"), item = data.GetType().GetField("ItemGameObject");
            if (list != null && item != null)
                ((GameObject)item.GetValue(data)).transform.SetParent(((Component)list.GetValue(data)).transform, false);
        }

        /// <summary>The start scene's buttons whose Inspector onClick calls OpenHallWindow's methods of the same names.</summary>
        public static void OpenHallButtons()
        {
            var open = Builder.Object("OpenHallWindow", null, false, typeof(OpenHallWindow)).GetComponent<OpenHallWindow>();
            foreach (UnityAction action in new UnityAction[] { open.OpenInstructionWindow, open.OpenGalleryWindow, open.OpenShopWindow })
                Builder.Click(Builder.Object(action.Method.Name, open.transform, false), action);
        }
    }
}
