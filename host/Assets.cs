using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The assets the game references: the six info assets (data/*.json), GameConf with its
    /// placeholder prefabs, and the window prefabs UIModule loads from "UI/&lt;WindowName&gt;".
    /// </summary>
    public static class Assets
    {
        /// <summary>Every ScriptableObject made here, by type (GameManager's fields are filled from it).</summary>
        public static readonly Dictionary<Type, ScriptableObject> ByType = new Dictionary<Type, ScriptableObject>();

        static readonly Type[] InfoTypes =
            { typeof(LevelInfo), typeof(CharInfo), typeof(AkumaInfo), typeof(WeaponInfo), typeof(ShopInfo), typeof(TutorialInfo) };

        /// <summary>Loads the info assets, builds GameConf and the window prefabs, and registers the prefabs.</summary>
        public static void Register(string dataDir)
        {
            ByType.Clear();
            foreach (Type t in InfoTypes)
                ByType[t] = LoadInfo(t, Path.Combine(dataDir, t.Name + ".json"));
            foreach (ShopInfoItem item in Info<ShopInfo>().ShopInfoList)
                item.image = Resources.Load<Sprite>("图片/UI/商品/" + item.Name);
            ByType[typeof(GameConf)] = Prefabs.MakeGameConf(dataDir);
            OtherScenes.Prefabs((GameConf)ByType[typeof(GameConf)]);
            Modes.Register(dataDir, (GameConf)ByType[typeof(GameConf)]);
            Windows.Register();
        }

        public static T Info<T>() where T : ScriptableObject
        {
            return (T)ByType[typeof(T)];
        }

        static ScriptableObject LoadInfo(Type type, string path)
        {
            var asset = (ScriptableObject)Activator.CreateInstance(type);
            asset.name = type.Name;
            JsonConvert.PopulateObject(File.ReadAllText(path), asset);
            return asset;
        }
    }
}
