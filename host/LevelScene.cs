using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Scene 关卡 as the editor's scene held it: the level's managers (LevelManager prepares the level
    /// once the scene has loaded), 镜头管理器 on the main camera, 地脉镇石, the traveller 荧 on the
    /// middle row's first cell, and UIManager on its canvas with every panel its fields name, the
    /// children the code finds by name, and the Inspector's button and slider listeners.
    /// </summary>
    public static class LevelScene
    {
        // Root objects named after their class.
        static readonly Type[] Managers =
        {
            typeof(LevelManager), typeof(网格管理器), typeof(角色管理器), typeof(魔物管理器), typeof(魔物刷新管理器),
            typeof(伤害计算器), typeof(元素反应管理器), typeof(元素反应文字管理器), typeof(背景管理器), typeof(场地机关管理器),
            typeof(Buff管理器),
        };

        // What the code finds under UIManager beyond its fields: path, child (null: the object itself), components.
        static readonly (string Path, string Child, Type[] Components)[] Parts =
        {
            ("Warning", "Text", new[] { typeof(TextMeshProUGUI) }),
            ("Tips", "Text", new[] { typeof(TextMeshProUGUI) }),
            ("CardBar", "原石", new[] { typeof(Image) }),
            ("TeamConfPanel", null, new[] { typeof(RectTransform) }),
            ("TeamConfPanel/image", null, new[] { typeof(Image) }),
            ("TeamConfPanel/ChooseElementButton", "Text", new[] { typeof(TextMeshProUGUI) }),
            ("TeamConfPanel/ChooseWeaponButton", "Text", new[] { typeof(TextMeshProUGUI) }),
            ("", "SpeedButton", new[] { typeof(倍速按钮) }),
        };

        static readonly string[] Elements = { "风", "岩", "雷", "草", "水", "火", "冰" };

        const string UI = "UIManager/", Team = UI + "TeamConfPanel", Set = UI + "SetPanel";

        /// <summary>
        /// The Inspector's persistent listeners: a Button (made where missing) or Slider at Control calls
        /// Method on the component of Target that has it, with Arg if given.
        /// </summary>
        static IEnumerable<(string Control, string Target, string Method, object Arg)> Listeners()
        {
            var rows = new (string, string, string, object)[]
            {
                (UI + "StartButton", "UIManager", "StartUpdateAkumaButton", null),
                (UI + "SpeedButton", UI + "SpeedButton", "SetTimeSpeed", 3),
                (Team + "/ConfirmButton", "Main Camera", "MoveForLVStartBack", null),
                (Team + "/LastCardsButton", Team, "ChooseLastCards", null),
                (Team + "/ChooseElementButton", Team, "ChooseElement", true),
                (Team + "/ChooseElementPanel/CloseButton", Team, "ChooseElement", false),
                (Team + "/ChooseWeaponButton", Team, "ChooseWeapon", true),
                (Team + "/ChooseWeaponPanel/CloseButton", Team, "ChooseWeapon", false),
                (Set + "/children/RePlayButton", "UIManager", "RePlayButton", null),
                (Set + "/children/ReturnToMapButton", "UIManager", "ReturnToMapButton", null),
                (Set + "/children/ReturnToStartButton", "UIManager", "ReturnToStartButton", null),
                (Set + "/children/ToGuideButton", "UIManager", "ToGuideButton", null),
                (UI + "DefeatedPanel/replayBT", "UIManager", "RePlayButton", null),
                (UI + "DefeatedPanel/returnBT", "UIManager", "ReturnToMapButton", null),
                (UI + "DefeatedPanel/quitBT", "UIManager", "ReturnToStartButton", null),
                (UI + "VictoryPanel/NextLevelButton", "UIManager", "NextLevelButton", null),
                (UI + "VictoryPanel/RePlayButton", "UIManager", "RePlayButton", null),
                (UI + "VictoryPanel/ReturnToMapButton", "UIManager", "ReturnToMapButton", null),
                (UI + "ChooseBuffPanel/ConfirmButton", UI + "ChooseBuffPanel", "Confirm", null),
                (UI + "TutorialPanel/CloseButton", UI + "TutorialPanel", "Close", null),
                (UI + "RewardPanel/CloseButton", UI + "RewardPanel", "Close", null),
            };
            return rows
                .Concat(Elements.Select(e => (Team + "/ChooseElementPanel/ChooseElementGroup/" + e, Team, "SetElement", (object)e)))
                .Concat(Assets.Info<WeaponInfo>().WeaponInfoList.Select(w => (Team + "/ChooseWeaponPanel/ChooseWeaponGroup/" + w.Name, Team, "SetWeapon", (object)w.Name)));
        }

        /// <summary>Card bar slots Card0… (the most cards a team takes).</summary>
        const int CardSlots = 10;

        public static void Build()
        {
            foreach (Type t in Managers)
                Builder.Add(Builder.Object(t.Name, null, false), t, false, 0, false);
            GameObject text = Builder.Object("元素反应文字", null, true, typeof(元素反应文字));
            GameObject.Find("元素反应文字管理器").GetComponent<元素反应文字管理器>().Text = text;
            var background = GameObject.Find("背景管理器").GetComponent<背景管理器>();
            background.sp = Builder.Object("sp", background.transform, false, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            // One background per abyss floor of three chambers.
            int floors = Assets.Info<LevelInfo>().LevelInfoList.Where(l => l.Name.Contains("深境螺旋")).Select(l => (l.Id - 1000 + 2) / 3).DefaultIfEmpty(0).Max();
            background.spiralAbyssSprites = Enumerable.Range(1, floors).Select(i => Resources.Load<Sprite>("图片/关卡背景/深境螺旋" + i)).ToList();

            Builder.Add(GameObject.Find("Main Camera"), typeof(镜头管理器), false);
            Builder.Object("地脉镇石", null, false, typeof(SpriteRenderer)).transform.position = new Vector3(-7f, -1.1f, 0);
            Traveller();
            UIManager ui = BuildUI();
            队伍配置面板 team = ui.TeamConfPanel;
            OtherScenes.WireSetPanel(ui.SetPanel);
            foreach (var (control, target, method, arg) in Listeners())
                Listen(control, target, method, arg);
            team.ChooseElementPanel.SetActive(false);
            team.ChooseWeaponPanel.SetActive(false);
            GameObject.Find(UI + "ConveyerBelt").SetActive(false);
        }

        /// <summary>荧: a copy of GameConf's 旅行者 prefab on cell (0, 2), with a sprite for each weapon.</summary>
        static void Traveller()
        {
            GameObject go = UnityEngine.Object.Instantiate(Assets.Info<GameConf>().旅行者, new Vector3(-5.55f, -1.1f, 0), Quaternion.identity, null);
            go.name = "荧";
            go.GetComponent<旅行者>().WeaponsSp = Assets.Info<WeaponInfo>().WeaponInfoList.Select(w => Resources.Load<Sprite>("图片/武器/" + w.Name)).ToList();
        }

        /// <summary>UIManager on its canvas: panels from its fields, the parts above, 血条, card bar slots.</summary>
        static UIManager BuildUI()
        {
            GameObject go = Builder.Object("UIManager", null, false, typeof(RectTransform), typeof(Canvas));
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
            Builder.Object("血条", go.transform, false, typeof(RectTransform));
            var ui = go.AddComponent<UIManager>();
            ui.Places_LevelName = Builder.Object("Places_LevelName", null, true, typeof(RectTransform), typeof(关卡地点跳字));
            Builder.Object("Text", ui.Places_LevelName.transform, true, typeof(TextMeshProUGUI));
            Builder.Wire(ui, false, 0, new[] { "currCard" });
            foreach (var (path, child, components) in Parts)
            {
                Transform at = path == "" ? go.transform : go.transform.Find(path);
                if (child == null)
                    foreach (Type t in components)
                        Builder.Add(at.gameObject, t, false);
                else
                    Builder.Object(child, at, false, components);
            }
            ui.PrimogemNumText.transform.SetParent(go.transform.Find("CardBar/原石"), false);
            for (int i = 0; i < CardSlots; i++)
                Builder.Object("Card" + i, ui.CardBar.CardsGroup.transform, false, typeof(RectTransform));

            队伍配置面板 team = ui.TeamConfPanel;
            team.ChooseElementGroup.transform.SetParent(team.ChooseElementPanel.transform, false);
            team.ChooseWeaponGroup.transform.SetParent(team.ChooseWeaponPanel.transform, false);
            return ui;
        }

        /// <summary>Adds the listener: control's Button (added if it has no Button or Slider) or Slider calls the method.</summary>
        static void Listen(string control, string target, string method, object arg)
        {
            GameObject at = GameObject.Find(control);
            if (at == null)
            {
                int slash = control.LastIndexOf('/');
                at = Builder.Object(control.Substring(slash + 1), GameObject.Find(control.Substring(0, slash)).transform, false);
            }
            object[] args = arg == null ? new object[0] : new[] { arg };
            Component receiver = null;
            MethodInfo m = null;
            foreach (MonoBehaviour c in GameObject.Find(target).GetComponents<MonoBehaviour>())
            {
                m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                if (m != null)
                {
                    receiver = c;
                    break;
                }
            }
            if (m == null)
                throw new InvalidOperationException("no method " + method + " on " + target);
            Slider slider = at.GetComponent<Slider>();
            if (slider != null)
                slider.onValueChanged.AddListener(v => m.Invoke(receiver, args));
            else
                Builder.Click(at, () => m.Invoke(receiver, args));
        }
    }
}
