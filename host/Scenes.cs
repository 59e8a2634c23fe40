using System;
using System.Reflection;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The scene builders, in build order (index 0 first): each creates the root objects the
    /// scene's scripts expect, as the editor's scene file held them.
    /// </summary>
    public static class Scenes
    {
        public static readonly (string Name, Action Build)[] BuildOrder =
        {
            ("开始界面", Start),
            ("关卡", () => { Common(); LevelScene.Build(); OtherScenes.Level(); Modes.Level(); }),
            ("图鉴", () => { Common(); OtherScenes.Gallery(); }),
            ("教程", () => { Common(); OtherScenes.Tutorial(); }),
            ("地图", () => { Common(); OtherScenes.Map(); }),
        };

        public static void Register()
        {
            foreach (var (name, build) in BuildOrder)
                EngineDriver.RegisterScene(name, build);
        }

        /// <summary>
        /// What every scene has: the main camera, a Canvas (ShowLoading fades under it),
        /// GameManager holding GameConf and the info assets (a later copy removes itself),
        /// AudioManager with its three sources (its own Awake hides the singleton's, so it does not
        /// outlive its scene), BackgroundManager with its region sprites.
        /// </summary>
        static void Common()
        {
            var manager = Builder.Object("GameManager", null, false).AddComponent<GameManager>();
            foreach (FieldInfo f in typeof(GameManager).GetFields())
                if (Assets.ByType.TryGetValue(f.FieldType, out ScriptableObject asset))
                    f.SetValue(manager, asset);
            Builder.Object("AudioManager", null, false, typeof(AudioManager));
            Builder.Object("BackgroundManager", null, false, typeof(BackgroundManager));

            GameObject cam = Builder.Object("Main Camera", null, false, typeof(Camera));
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 0, -10);
            GameObject canvas = Builder.Object("Canvas", null, false, typeof(RectTransform), typeof(Canvas));
            canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
        }

        /// <summary>
        /// 开始界面: BagManager (loads the save before any window reads it), GameEnter with its
        /// children uiCamera and UIRoot (where UIModule puts the windows; UIModule keeps GameEnter's
        /// root across scene loads), and the buttons wired to OpenHallWindow.
        /// </summary>
        static void Start()
        {
            Common();
            Builder.Object("BagManager", null, false, typeof(BagManager));
            Builder.Object("GameEnter", null, false, typeof(GameEnter));
            Windows.OpenHallButtons();
            OtherScenes.Start();
        }
    }
}
