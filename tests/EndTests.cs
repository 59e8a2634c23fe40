/*
 * Plays whole levels and the flows after them through TestGame's scripted commands (click, mouse,
 * press, key, wait, show), then checks the save file, the active scene, the level state and panel
 * text. Fight enters a level by Id and starts it, TeamAndFight does the same after a level reloads
 * in place, and WaitFor advances time a second at a time until a LevelState is reached. Several
 * tests set Level.CurrLVState to Victory directly instead of winning, which is enough to bring up
 * the victory panel and its buttons. Level Ids map to names one higher: Id 0 is 1-1, Id 1 is 1-2
 * and Id 18 is 1-19.
 */
using System.IO;
using UIFrameWork;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.Managers;

namespace Tests
{
    /// <summary>Defeat, victory, the chest and reward, the buttons after a level, the progress gates.</summary>
    public class EndTests
    {
        /// <summary>The live bullets (pooled under the ObjectPoolManager, which outlives the scene).</summary>
        static 子弹基类[] Bullets() => Singleton<ObjectPoolManager>.Instance.gameObject.GetComponentsInChildren<子弹基类>();

        /// <summary>
        /// The save is read as raw text, so saved values are checked by substring, such as the
        /// quoted level name "1-1".
        /// </summary>
        static string SaveFile(TestGame game) => File.ReadAllText(Path.Combine(game.SaveDir, "save.json"));

        /// <summary>Enters the level of that Id as a map button does, takes 安柏 and starts the fight at double speed.</summary>
        static void Fight(TestGame game, int id)
        {
            game.Fight(id, "Card3/安柏");
            game.Run("click SpeedButton");
        }

        /// <summary>After a level reloads in place: takes 安柏 and starts the fight at double speed.</summary>
        static readonly string[] TeamAndFight =
            { "click Group/Card3/安柏", "click ConfirmButton", "wait 2", "click StartButton", "click SpeedButton" };

        /// <summary>Runs frames until the level is in that state (at most the given seconds).</summary>
        static void WaitFor(TestGame game, LevelState state, int seconds)
        {
            // The state is checked before each wait, so the loop stops as soon as the state
            // matches, and a limit of 0 only checks the current state.
            for (int i = 0; i < seconds && Level.CurrLVState != state; i++)
                game.Run("wait 1");
            // Asserting after the loop makes a timeout fail and report the state that was actually
            // reached.
            Assert.Equal(state, Level.CurrLVState);
        }

        // Also the chest, then the map button.
        [Fact]
        public void WinningTheFirstLevelSavesItAndOpensTheSecondOnTheMap()
        {
            using var game = new TestGame();
            // Random is seeded before entering the level so the fight plays out the same on each
            // run.
            Random.InitState(1);
            Fight(game, 0);
            // x -2.75 on the -1.1 row is column 2 by FightTests' X mapping (-5.55 + 1.4 × 2), and
            // 安柏 is the only card placed.
            game.Run("click CardsGroup/Card0/安柏", "mouse -2.75 -1.1", "press left");
            WaitFor(game, LevelState.Victory, 120);
            Assert.Contains("\"1-1\"", SaveFile(game));
            // The level is already saved, but the victory panel stays hidden until 宝箱 is clicked
            // and the reward panel is closed.
            Assert.False(UI.VictoryPanel.gameObject.activeSelf);

            game.Run("click 宝箱");
            Assert.Contains("Name: 凯亚", game.Run("show RewardPanel"));
            Assert.Contains("凯亚", Bag.currCharacter);
            game.Run("click RewardPanel/CloseButton");
            Assert.Contains("text: 1-1 挑战成功", game.Run("show VictoryPanel"));
            game.Run("click VictoryPanel/ReturnToMapButton", "wait 2");
            Assert.True(UIModule.Ins.GetWindow<MapWindow>().Visible);
            // The map's 1-2 entry is active once 1-1 is saved as cleared.
            Assert.True(UIModule.Ins.GetWindow<MapWindow>().dataCompt.LevelsTransform.Find("1-2").gameObject.activeSelf);
        }

        [Fact]
        public void MonstersReachingTheMonolithLowerItsCompletenessUntilTheLevelIsLost()
        {
            using var game = new TestGame();
            Random.InitState(1);
            // Id 1 is level 1-2.
            Fight(game, 1);
            // The traveller steps out of the middle lane's way to the monolith.
            game.Run("mouse -5.55 -1.1", "press left", "mouse 1.45 -1.1", "press left");
            // Completeness starts at 3, as the "x / 3" text checked below shows, so the loop ends
            // at the first loss.
            for (int i = 0; i < 90 && Level.Completeness == 3; i++)
                game.Run("wait 1");
            // Both 1 and 2 are accepted because more than one monster may get through within the
            // same one-second wait.
            Assert.InRange(Level.Completeness, 1, 2);
            Assert.Contains("MonolithCompletenessText: " + Level.Completeness + " / 3", game.Run("show MonolithCompletenessText"));
            WaitFor(game, LevelState.Defeat, 30);
            // The two extra seconds give the defeat panel time to come up before its text and the
            // paused time are checked.
            game.Run("wait 2");
            Assert.Equal(0, Time.timeScale);
            Assert.Contains("text: 地脉镇石被摧毁", game.Run("show DefeatedPanel"));

            game.Run("click DefeatedPanel/quitBT", "wait 2");
            // Quitting loads the start scene and brings timeScale back from the 0 that the defeat
            // left.
            Assert.Equal(("开始界面", 1f), (SceneManager.GetActiveScene().name, Time.timeScale));
            Assert.True(UIModule.Ins.GetWindow<HallWindow>().Visible);
        }

        // A monster that reaches the monolith drops nothing, unlike one that is killed.
        [Fact]
        public void AMonsterReachingTheMonolithDropsNothing()
        {
            using var game = new TestGame();
            Fight(game, 0);
            game.Run("mouse -5.55 -1.1", "press left", "mouse 1.45 -1.1", "press left");
            // x -5.9 is a quarter cell (0.35 of 1.4) left of column 0 at -5.55, on the middle
            // lane.
            魔物刷新管理器.Instance.CreateAkuma("遗迹守卫", false, 2, new Vector2(-5.9f, 0));
            // Waits up to ten seconds in 0.1-second steps and stops at the first loss of
            // completeness.
            for (int i = 0; i < 100 && Level.Completeness == 3; i++)
                game.Run("wait 0.1");
            Assert.Equal(2, Level.Completeness);
            // The absence of any 元素晶球 in the scene is the check that nothing dropped.
            Assert.Null(Object.FindObjectOfType<元素晶球>());
        }

        [Fact]
        public void TheRewardPanelUnlocksWhatTheRewardNamesAndSaves()
        {
            using var game = new TestGame();
            Fight(game, 0);
            foreach (var (reward, text) in new[] { ("旅行剑", "获得武器：旅行剑"), ("岩", "旅行者获得元素：岩"), ("四方之风的记忆", "命之座「四方之风的记忆」提升至第1层") })
            {
                // BeforeShow is called directly with a reward name, so no level has to be won;
                // each pair gives the reward and the introduction text it must show.
                UI.RewardPanel.BeforeShow(reward);
                Assert.Contains("Introduction: " + text, game.Run("show RewardPanel"));
                game.Run("click RewardPanel/CloseButton");
            }
            // These are checked after all three panels have closed, so each unlock survives the
            // ones that follow it.
            Assert.Contains("旅行剑", Bag.currWeapon);
            Assert.Contains("岩", Bag.currTravller);
            Assert.Contains("\"四方之风的记忆\": 1", SaveFile(game));
        }

        [Fact]
        public void EndButtonsLeaveTheLevelClearingItsBulletsAndLoadWhatTheyName()
        {
            using var game = new TestGame();
            Bag.AddLevel("1-1");
            Fight(game, 0);
            // -4.15 is column 1 (-5.55 + 1.4).
            game.Run("click CardsGroup/Card0/安柏", "mouse -4.15 -1.1", "press left");
            // Bullets live under the ObjectPoolManager, so they can outlive the scene; the loop
            // waits for the first one to appear.
            for (int i = 0; i < 30 && Bullets().Length == 0; i++)
                game.Run("wait 1");
            Assert.NotEmpty(Bullets());
            // Escape opens the settings panel, and RePlayButton sits under its children object.
            game.Run("key Escape", "click SetPanel/children/RePlayButton");
            // This is checked in the same step, before any wait: leaving sets LevelState.Out and
            // empties the pooled bullets at once, while the reload takes longer.
            Assert.Equal(LevelState.Out, Level.CurrLVState);
            Assert.Empty(Bullets());
            game.Run("wait 3");
            Assert.Equal(("关卡", "1-1"), (SceneManager.GetActiveScene().name, Level.currLevelName));

            // Forcing Victory is enough for VictoryPanel's NextLevelButton to work without a fight
            // being won.
            Level.CurrLVState = LevelState.Victory;
            game.Run("click VictoryPanel/NextLevelButton", "wait 3");
            // Next level moves from Id 0 to Id 1, which is named 1-2.
            Assert.Equal((1, "1-2"), (Game.CurrLVID, Level.currLevelName));
            game.Run("key Escape", "click SetPanel/children/ToGuideButton", "wait 2");
            Assert.Equal("图鉴", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void ClearingTheThirdLevelShowsTheBurstIconFromTheNext()
        {
            using var game = new TestGame();
            // Id 2 is 1-3, the third level; during its fight the burst icon is hidden.
            Fight(game, 2);
            Assert.False(UI.ElementalBurstIcon.gameObject.activeSelf);
            Level.CurrLVState = LevelState.Victory;
            // Next level reloads the scene in place, so the team has to be picked again with
            // TeamAndFight.
            game.Run("click 宝箱", "click RewardPanel/CloseButton", "click VictoryPanel/NextLevelButton", "wait 3");
            game.Run(TeamAndFight);
            Assert.Equal("1-4", Level.currLevelName);
            Assert.True(UI.ElementalBurstIcon.gameObject.activeSelf);
        }

        // Rules: challenge-mode clears are marked; replay keeps the level; the chest comes with a level's first clear only,
        // so its reward unlocks once.
        [Fact]
        public void ChallengeClearsAreMarkedReplayKeepsTheLevelAndTheChestComesOnce()
        {
            using var game = new TestGame();
            // This is set before entering, so the level is played in challenge mode.
            Player.challengeMode = true;
            Fight(game, 18);
            Level.CurrLVState = LevelState.Victory;
            // RePlayButton keeps Id 18 (1-19) and does not move on to the next level.
            game.Run("click 宝箱", "click RewardPanel/CloseButton", "click VictoryPanel/RePlayButton", "wait 3");
            Assert.Equal((18, "1-19"), (Game.CurrLVID, Level.currLevelName));
            game.Run(TeamAndFight);
            // A second forced victory of the same level.
            Level.CurrLVState = LevelState.Victory;
            // No 宝箱 clone spawns and the victory panel shows at once, whereas on a first clear it
            // waits for 宝箱.
            Assert.Null(GameObject.Find("宝箱(Clone)"));
            Assert.True(UI.VictoryPanel.gameObject.activeSelf);
            // A single entry with a trailing * marks the challenge clear, and the replayed clear
            // adds no second entry.
            Assert.Equal(new[] { "1-19*" }, Bag.currLevel);
            // The constellation count stays at 1 after the second victory.
            Assert.Equal(1, Bag.currConstellation["四方之风的记忆"]);
        }
    }
}
