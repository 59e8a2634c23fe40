using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// What the level modes need in scene 关卡 (after LevelScene): the dialogue box, the abyss screen, the
    /// countdown and the score, the abyss settlement's buttons; and the GameConf prefabs they instantiate.
    /// </summary>
    public static class Modes
    {
        // data/Dialogue.json: the dialogues DialogueManager holds.
        static string dialogues;

        /// <summary>
        /// The dialogues, and GameConf's Buff卡片 (Name, Introduction, its button calling SetCard) and
        /// 深境螺旋奖励条目 (StarNumText, RewardText, completed).
        /// </summary>
        public static void Register(string dataDir, GameConf conf)
        {
            dialogues = File.ReadAllText(Path.Combine(dataDir, "Dialogue.json"));
            Builder.Wire(conf.Buff卡片.GetComponent<Buff卡片>(), true);
            Builder.Add(conf.Buff卡片, typeof(Button), true);
            conf.Buff卡片.AddComponent<PrefabClick>().Method = nameof(Buff卡片.SetCard);
            Builder.Wire(conf.深境螺旋奖励条目.GetComponent<深境螺旋奖励条目>(), true);
        }

        /// <summary>
        /// DialogueManager on the canvas (its panel holds the name and the line, a click on it shows the
        /// next line); the abyss screen's floor buttons "深境螺旋F" (one per floor in LevelInfo) and its
        /// endless button; the countdown (3 minutes a chamber) and the score, hidden until a fight needs them;
        /// the settlement's three buttons.
        /// </summary>
        public static void Level()
        {
            UIManager ui = GameObject.Find("UIManager").GetComponent<UIManager>();
            GameObject go = Builder.Object("DialogueManager", ui.transform, false, typeof(RectTransform));
            var dialogue = (DialogueManager)Builder.Add(go, typeof(DialogueManager), false);
            dialogue.Name.transform.SetParent(dialogue.Panel.transform, false);
            dialogue.Text.transform.SetParent(dialogue.Panel.transform, false);
            JsonConvert.PopulateObject(dialogues, dialogue);
            Builder.Click(dialogue.Panel, dialogue.Next);

            深境螺旋界面 abyss = ui.SpiralAbyssPanel;
            foreach (int floor in Assets.Info<LevelInfo>().LevelInfoList.Where(l => l.Name.StartsWith("深境螺旋") && l.Name.EndsWith("-1"))
                .Select(l => int.Parse(l.Name.Substring(4, l.Name.IndexOf('-') - 4))))
                Builder.Click(Builder.Object("深境螺旋" + floor, abyss.Group.transform, false), () => abyss.EnterFloor(floor));
            Builder.Click(Builder.Object("EndlessButton", abyss.transform, false), () => abyss.Show(false));
            ui.timer.countdownDuration = 180;
            ui.timer.gameObject.SetActive(false);
            ui.score.gameObject.SetActive(false);

            深境螺旋结算面板 end = ui.SpiralAbyssVictoryPanel;
            Builder.Click(end.NextLevelButton, ui.NextLevelButton);
            Builder.Click(Builder.Object("RePlayButton", end.transform, false), ui.RePlayButton);
            Builder.Click(Builder.Object("ReturnToMapButton", end.transform, false), ui.ReturnToMapButton);
        }
    }

    /// <summary>
    /// A prefab button's On Click entry, which the engine keeps with the prefab and points at the copy:
    /// when the copy wakes, its Button calls Method on the copy's component that has it.
    /// </summary>
    public class PrefabClick : MonoBehaviour
    {
        public string Method;

        void Awake()
        {
            foreach (MonoBehaviour c in GetComponents<MonoBehaviour>())
            {
                MethodInfo m = c.GetType().GetMethod(Method, Type.EmptyTypes);
                if (m != null)
                {
                    GetComponent<Button>().onClick.AddListener(() => m.Invoke(c, null));
                    return;
                }
            }
        }
    }
}
