using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The start scene's own objects besides GameEnter, and the scenes 地图, 图鉴 and 教程 (after
    /// Scenes.Common): each scene's manager built by its fields, and its buttons wired to the
    /// manager's public methods as the Inspector's On Click lists were.
    /// </summary>
    public static class OtherScenes
    {
        /// <summary>
        /// 开始界面: ScreenManager (applies the saved window mode at start), and 开始场景管理器 with
        /// its settings panel and buttons EnterGame, CharacterGuide, MonsterGuide, Tutorial, Set, Quit.
        /// </summary>
        public static void Start()
        {
            Builder.Object("ScreenManager", null, false, typeof(ScreenManager));
            var start = Manager<开始场景管理器>();
            Button(start, "EnterGame", start.EnterGame);
            Button(start, "CharacterGuide", () => start.ToGuideButton(false));
            Button(start, "MonsterGuide", () => start.ToGuideButton(true));
            Button(start, "Tutorial", start.ToTutorialButton);
            Button(start, "Set", start.Set);
            Button(start, "Quit", start.Quit);
            WireSetPanel(start.SetPanel);
        }

        /// <summary>
        /// 关卡: ShortCutKeyManager (a DontDestroyOnLoad singleton: once a level has been played its
        /// keys keep being read in every scene).
        /// </summary>
        public static void Level()
        {
            Builder.Object("ShortCutKeyManager", null, false, typeof(ShortCutKeyManager));
        }

        /// <summary>
        /// 地图: 地图场景管理器 with its places and ReturnToStart, and the old shop (商店管理器), a panel hidden
        /// until the Shop button shows it; its ReturnToMap reloads the map, closing it.
        /// </summary>
        public static void Map()
        {
            var map = Manager<地图场景管理器>();
            foreach (string level in Builder.MapLevels)
                map.places.Add(Builder.Object(level, map.transform, false, typeof(Button), typeof(Image)).transform);
            Button(map, "ReturnToStart", map.ReturnToStartButton);
            var shop = Manager<商店管理器>();
            Builder.Object("Text", shop.BuyButton.transform, false, typeof(TextMeshProUGUI));
            shop.BuyButton.onClick.AddListener(shop.Buy);
            Button(shop, "ReturnToStart", shop.ReturnToStartButton);
            Button(shop, "ReturnToMap", shop.ReturnToMapButton);
            shop.gameObject.SetActive(false);
            Button(map, "Shop", () => shop.gameObject.SetActive(true));
        }

        /// <summary>图鉴: 图鉴管理器 (card slots in Group) with ReturnToStart and ReturnToMap.</summary>
        public static void Gallery()
        {
            var gallery = Manager<图鉴管理器>();
            Builder.Add(gallery.Group, typeof(GridLayoutGroup), false);
            Builder.Add(gallery.image, typeof(Image), false);
            Button(gallery, "ReturnToStart", gallery.ReturnToStartButton);
            Button(gallery, "ReturnToMap", gallery.ReturnToMapButton);
        }

        /// <summary>教程: 教程管理器 (tutorial rows in Group) with ReturnToStart and ReturnToMap.</summary>
        public static void Tutorial()
        {
            var tutorial = Manager<教程管理器>();
            Button(tutorial, "ReturnToStart", tutorial.ReturnToStartButton);
            Button(tutorial, "ReturnToMap", tutorial.ReturnToMapButton);
        }

        /// <summary>
        /// The 设置面板 wiring (start scene and 关卡): the sliders and the two switch buttons call its methods,
        /// each switch button has the child "Icon" it shows on and off, ContinueButton closes it.
        /// </summary>
        public static void WireSetPanel(设置面板 panel)
        {
            Button(panel.children.transform, "ContinueButton", panel.ShowESC);
            foreach (Button b in new[] { panel.ShowHurtNumButton, panel.ShowHealthBarButton })
                if (b.transform.Find("Icon") == null)
                    Builder.Object("Icon", b.transform, false, typeof(Image));
            panel.bgmSlider.onValueChanged.AddListener(v => panel.UpdateBGMVolumes());
            panel.effectSlider.onValueChanged.AddListener(v => panel.UpdateEFVolumes());
            panel.voiceSlider.onValueChanged.AddListener(v => panel.UpdateVoice());
            panel.modeSlider.onValueChanged.AddListener(v => panel.UpdateMode());
            panel.ShowHurtNumButton.onClick.AddListener(panel.ShowHurtNumSwitch);
            panel.ShowHealthBarButton.onClick.AddListener(panel.ShowHealthBarSwitch);
        }

        /// <summary>
        /// What these scenes need of GameConf's prefabs: a text on the goods and tutorial rows, the
        /// cooldown masks 图鉴管理器 removes from character cards, and 图鉴卡片 on every card.
        /// </summary>
        public static void Prefabs(GameConf conf)
        {
            foreach (GameObject row in new[] { conf.商品, conf.教程条目 })
                if (row.GetComponentInChildren<TextMeshProUGUI>() == null)
                    Builder.Object("Text", row.transform, true, typeof(TextMeshProUGUI));
            foreach (GameObject card in conf.CharCard)
                foreach (var (mask, type) in new[] { ("Mask_CD", typeof(Image)), ("Mask_CDTime", typeof(TextMeshProUGUI)) })
                    if (card.transform.Find(mask) == null)
                        Builder.Object(mask, card.transform, true, type);
            foreach (GameObject card in conf.CharCard.Concat(conf.AkumaCard))
                Builder.Add(card, typeof(图鉴卡片), true);
        }

        static T Manager<T>() where T : Component
        {
            return Builder.Object(typeof(T).Name, null, false, typeof(T)).GetComponent<T>();
        }

        static void Button(Component parent, string name, UnityAction action)
        {
            Builder.Click(Builder.Object(name, parent.transform, false), action);
        }
    }
}
