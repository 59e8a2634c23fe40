using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using UIFrameWork;
using UnityEngine;
using UnityEngine.UI;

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

        static readonly Type[] WindowComponents =
        {
            typeof(HallWindowDataComponent), typeof(MapWindowDataComponent), typeof(GalleryWindowDataComponent),
            typeof(InstructionWindowDataComponent), typeof(ShopWindowDataComponent), typeof(OptionWindowDataComponent),
            typeof(RewardWindowDataComponent),
        };

        // GameConf fields whose prefab carries a class of another name (fields named after a class,
        // or after a class plus "_suffix", need no entry).
        static readonly Dictionary<string, string> ClassOf = new Dictionary<string, string>
        {
            { "小原石", "原石" }, { "大原石", "原石" }, { "水深渊法师的水球", "子弹基类" },
            { "火爆炸特效", "爆炸特效" }, { "水爆炸特效", "爆炸特效" }, { "雷爆炸特效", "爆炸特效" }, { "冰爆炸特效", "爆炸特效" },
            { "风爆炸特效", "爆炸特效" }, { "诡雷爆炸特效", "爆炸特效" },
            { "扩散火特效", "扩散特效" }, { "扩散水特效", "扩散特效" }, { "扩散冰特效", "扩散特效" }, { "扩散雷特效", "扩散特效" },
            { "凯亚spE特效", "凯亚E特效" }, { "凯亚spQ特效", "凯亚Q特效" },
            { "迪卢克E1特效", "迪卢克E特效" }, { "迪卢克E2特效", "迪卢克E特效" }, { "迪卢克E3特效", "迪卢克E特效" },
            { "迪卢克spE1特效", "迪卢克E特效" }, { "迪卢克spE2特效", "迪卢克E特效" }, { "迪卢克spE3特效", "迪卢克E特效" },
            { "迪卢克spQ特效", "迪卢克Q特效" }, { "风魔龙终天闭幕曲特效", "风魔龙的终天闭幕曲" }, { "Boss血条", "血条" },
            { "火光", "光效" }, { "雷光", "光效" }, { "水光", "光效" }, { "冰光", "光效" }, { "岩光", "光效" }, { "风光", "光效" },
            { "草光", "光效" }, { "放置特效", "光效" }, { "元素爆发特效", "光效" }, { "深渊传送门", "光效" }, { "笛剑特效", "光效" },
            { "派蒙进化特效", "光效" }, { "诺艾尔的护盾", "光效" }, { "凯亚sp的护盾", "光效" }, { "芭芭拉的水环", "光效" },
            { "芭芭拉Q特效", "光效" }, { "风龙之息特效", "光效" }, { "警戒环", "光效" }, { "警戒线", "光效" }, { "眩晕特效", "光效" },
        };

        // Tag a prefab's class requires (its base class decides), and the components its Awake/Start read.
        static readonly (string Base, string Tag, Type[] Components)[] Kinds =
        {
            ("角色基类", "Char", new[] { typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D) }),
            ("魔物基类", "Akuma", new[] { typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D) }),
            ("盾牌基类", "AkumaShield", new[] { typeof(SpriteRenderer), typeof(BoxCollider2D) }),
            ("子弹基类", null, new[] { typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D) }),
            ("效果物体基类", null, new[] { typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D) }),
        };

        /// <summary>Loads the info assets, builds GameConf and the window prefabs, and registers the prefabs.</summary>
        public static void Register(string dataDir)
        {
            ByType.Clear();
            foreach (Type t in InfoTypes)
                ByType[t] = LoadInfo(t, Path.Combine(dataDir, t.Name + ".json"));
            foreach (ShopInfoItem item in Info<ShopInfo>().ShopInfoList)
                item.image = Resources.Load<Sprite>("图片/UI/商品/" + item.Name);
            ByType[typeof(GameConf)] = MakeGameConf();
            foreach (Type t in WindowComponents)
            {
                string name = t.Name.Replace("DataComponent", "");
                GameObject root = EngineDriver.CreatePrefab(name);
                Builder.Add(root, t, true);
                EngineDriver.RegisterAsset("UI/" + name, root);
            }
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

        /// <summary>
        /// GameConf filled field by field: GameObject → placeholder prefab named after the field,
        /// Sprite/AudioClip → blank placeholder; the lists Character/Akuma/CharCard/AkumaCard
        /// follow CharInfo and AkumaInfo (index = Id).
        /// </summary>
        static GameConf MakeGameConf()
        {
            var conf = new GameConf();
            conf.name = "GameConf";
            List<string> chars = Info<CharInfo>().CharInfoList.OrderBy(c => c.Id).Select(c => c.Name).ToList();
            List<string> akumas = Info<AkumaInfo>().AkumaInfoList.OrderBy(a => a.Id).Select(a => a.Name).ToList();
            foreach (FieldInfo f in typeof(GameConf).GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.FieldType == typeof(GameObject))
                    f.SetValue(conf, Prefab(f.Name, ClassOf.TryGetValue(f.Name, out string cls) ? cls : f.Name));
                else if (f.FieldType == typeof(AudioClip))
                    f.SetValue(conf, Builder.Placeholder(typeof(AudioClip), f.Name));
                else if (f.FieldType == typeof(List<AudioClip>))
                    f.SetValue(conf, new List<AudioClip> { Resources.Load<AudioClip>(f.Name + "1") });
            }
            conf.Character = chars.Select(n => Prefab(n, n)).ToList();
            conf.Akuma = akumas.Select(n => Prefab(n, n)).ToList();
            conf.CharCard = chars.Select(n => Card(n, "角色卡片", "图片/卡片/角色/", true)).ToList();
            conf.AkumaCard = akumas.Select(n => Card(n, null, "图片/卡片/魔物/", false)).ToList();
            conf.LoadingImage.AddComponent<Image>();
            return conf;
        }

        /// <summary>
        /// A placeholder prefab named name carrying the game's class cls (or cls without its
        /// "_suffix") if there is one, tagged and given the components its kind needs.
        /// </summary>
        static GameObject Prefab(string name, string cls)
        {
            GameObject go = EngineDriver.CreatePrefab(name);
            Type type = Builder.GameType(cls);
            if (type == null && cls.Contains('_'))
                type = Builder.GameType(cls.Substring(0, cls.LastIndexOf('_')));
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                return go;
            foreach (var (baseName, tag, components) in Kinds)
            {
                if (!IsA(type, baseName))
                    continue;
                if (tag != null)
                    go.tag = tag;
                foreach (Type c in components)
                    Builder.Add(go, c, true);
            }
            Builder.Add(go, type, true, 0, false);
            return go;
        }

        /// <summary>A gallery/team card: children 图片 (and 元素图标 for characters) with Images.</summary>
        static GameObject Card(string name, string cls, string spritePath, bool element)
        {
            GameObject go = EngineDriver.CreatePrefab(name);
            Type type = Builder.GameType(cls);
            if (type != null)
                Builder.Add(go, type, true, 0, false);
            Builder.Object("图片", go.transform, true, typeof(Image)).GetComponent<Image>().sprite = Resources.Load<Sprite>(spritePath + name);
            if (element)
                Builder.Object("元素图标", go.transform, true, typeof(Image));
            return go;
        }

        static bool IsA(Type type, string baseName)
        {
            for (Type t = type; t != null; t = t.BaseType)
                if (t.Name == baseName)
                    return true;
            return false;
        }
    }
}
