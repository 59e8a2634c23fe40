/*
 * Walks the scenes outside levels through their buttons: the start scene's settings, gallery,
 * tutorial, map and quit; the gallery and tutorial scenes reached from a level or from the start;
 * the map's cleared places; the old shop's purchases; F-key shortcuts during a fight; and window
 * settings kept across two starts. Each scene change is given a short wait before the active scene
 * name is read.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Tests.Managers;

namespace Tests
{
    /// <summary>The start scene's own buttons, the scenes 地图, 图鉴 and 教程, the old shop, shortcut keys, window mode.</summary>
    public class SceneTests
    {
        /// <summary>
        /// Reads the active scene's name fresh each time it is used.
        /// </summary>
        static string Scene => SceneManager.GetActiveScene().name;

        [Fact]
        public void StartSceneButtonsOpenSettingsAndLeadToTheirScenes()
        {
            using var game = new TestGame();
            设置面板 panel = GameObject.Find("开始场景管理器").GetComponent<开始场景管理器>().SetPanel;
            game.Run("click Set");
            // The settings panel opens with time still running at scale 1.
            Assert.True(panel.gameObject.activeSelf && panel.children.activeSelf);
            Assert.Equal(1, Time.timeScale);
            game.Run("click ContinueButton");
            Assert.False(panel.gameObject.activeSelf);

            game.Run("click MonsterGuide", "wait 0.5");
            Assert.Equal("图鉴", Scene);
            // MonsterGuide sets akumaOrCharGuide before the gallery scene loads.
            Assert.True(Player.akumaOrCharGuide);
            game.Run("click ReturnToStart", "wait 0.5", "click Tutorial", "wait 0.5");
            Assert.Equal("教程", Scene);
            game.Run("click ReturnToStart", "wait 0.5", "click EnterGame", "wait 0.5");
            Assert.Equal("地图", Scene);
            game.Run("click ReturnToStart", "wait 0.5", "click Quit");
            // Quit only raises the engine driver's flag, so the test process keeps running.
            Assert.True(EngineDriver.QuitRequested);
        }

        [Fact]
        public void GalleryFromTheLevelAndTutorialSceneShowWhatIsOwnedAndReturn()
        {
            using var game = new TestGame();
            // Escape in the level opens the menu that holds ToGuideButton.
            game.Run("click EnterButton", "click 1-1", "wait 3", "key Escape", "click ToGuideButton", "wait 0.5");
            Assert.Equal("图鉴", Scene);
            var cards = 图鉴管理器.Instance.Group.GetComponentsInChildren<角色卡片>().Select(c => c.name);
            // The gallery lists only the two owned characters, as clones.
            Assert.Equal(new[] { "派蒙(Clone)", "安柏(Clone)" }, cards);
            game.Run("click 安柏");
            Assert.Equal("安柏", 图鉴管理器.Instance.Name.text);
            Assert.StartsWith("冷却时间：", 图鉴管理器.Instance.CD.text);
            game.Run("click ReturnToMap", "wait 0.5");
            Assert.Equal("地图", Scene);

            // Granting a tutorial makes its entry appear in the tutorial scene.
            Bag.AddTutorial("护盾");
            game.Run("click ReturnToStart", "wait 0.5", "click Tutorial", "wait 0.5", "click 教程条目");
            Assert.Equal("护盾", 教程管理器.Instance.Name.text);
            Assert.True(教程管理器.Instance.image.gameObject.activeSelf);
            game.Run("click ReturnToMap", "wait 0.5");
            Assert.Equal("地图", Scene);
        }

        // The 地图 scene shows the cleared places (marked) and the next, and a place enters its level.
        [Fact]
        public void MapScenePlacesEnterTheirLevels()
        {
            using var game = new TestGame();
            Bag.AddLevel("1-1");
            game.Run("click EnterGame", "wait 0.5");
            // The cleared 1-1 carries the complete logo, 1-2 shows unmarked as the next place, and
            // 1-3 is not shown.
            Assert.NotNull(GameObject.Find("1-1").transform.Find("completeLogo(Clone)"));
            Assert.Null(GameObject.Find("1-2").transform.Find("completeLogo(Clone)"));
            Assert.Null(GameObject.Find("1-3"));
            game.Run("click 1-2", "wait 1");
            Assert.Equal(("关卡", "1-2"), (Scene, Level.currLevelName));
        }

        [Fact]
        public void OldShopListsGoodsAndSellsEachOnceForMora()
        {
            using var game = new TestGame();
            game.Run("click EnterGame", "wait 0.5", "click Shop", "wait 0.1");
            商店管理器 shop = 商店管理器.Instance;
            Assert.Equal(16, shop.Group.transform.childCount);
            // Starts with 3500 mora; the first good leaves 500, so it costs 3000.
            Bag.MoraNum.Value = 3500;

            game.Run("click 商店管理器/Group/商品[0]", "click BuyButton");
            Assert.Equal("迪卢克卡片", shop.Name.text);
            Assert.Contains("迪卢克", Bag.currCharacter);
            Assert.Equal(500, Bag.MoraNum.Value);
            Assert.Equal("500", shop.MoraNum.text);
            Assert.Equal("已购买", shop.BuyButton.GetComponentInChildren<TextMeshProUGUI>().text);
            // Buying the same good again and then item 4 with 500 mora both change nothing.
            game.Run("click BuyButton", "click 商店管理器/Group/商品[4]", "click BuyButton");
            Assert.Equal(500, Bag.MoraNum.Value);
            Assert.DoesNotContain("试作斩岩", Bag.currGoods);

            game.Run("click 商店管理器/ReturnToMap", "wait 0.5");
            Assert.Equal("地图", Scene);
        }

        // Space, Esc and the arrow keys in a fight: FightTests.SpeedPauseAndSettingsInTheLevel.
        [Fact]
        public void CheatKeysStayClosedInAFight()
        {
            using var game = new TestGame();
            game.Fight(0, "Card3/安柏");
            Assert.Equal(LevelState.Fight, Level.CurrLVState);
            // Takes a snapshot of the state before the shortcut keys are pressed.
            int levels = Bag.currLevel.Count, chars = Bag.currCharacter.Count, primogems = Player.PrimogemNum, id = Game.CurrLVID;
            game.Run("key F1", "key F2", "key F4", "key F5", "key F6", "wait 0.5");
            Assert.Equal(LevelState.Fight, Level.CurrLVState);
            Assert.Equal((levels, chars, 0, 0), (Bag.currLevel.Count, Bag.currCharacter.Count, Bag.MoraNum.Value, Level.Score));
            // Primogems may grow during the fight, but not by a jump of 10000.
            Assert.True(Player.PrimogemNum < primogems + 10000);
            Assert.False(UI.noCDMode);
            Assert.Equal(id, Game.CurrLVID);
        }

        [Fact]
        public void WindowModeAndSizeAreKeptAcrossStarts()
        {
            // The first game is not disposed, so its save folder survives for the second;
            // disposing the second game deletes it.
            var first = new TestGame();
            Assert.True(Screen.fullScreen);
            first.Run("click OptionButton", "toggle IsWindowToggle on", "quit");
            Assert.False(Screen.fullScreen);
            int width = Screen.width, height = Screen.height;
            Assert.Equal((1280, 720), (width, height));

            // Passing the same SaveDir restarts the game on the first game's save.
            using var second = new TestGame(first.SaveDir);
            Assert.False(Screen.fullScreen);
            Assert.Equal((width, height), (Screen.width, Screen.height));
            second.Run("click OptionButton");
            Assert.True(GameObject.Find("IsWindowToggle").GetComponent<Toggle>().isOn);
        }
    }
}
