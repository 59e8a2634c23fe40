/*
 * Drives a level from the hall, the map or a direct start through team choice, preparation and
 * placement, and checks the managers' state after each batch of host commands. Every test builds a
 * fresh TestGame and reads the game through the Managers shortcuts and the helpers here, which
 * list card names or fetch cells. Level Ids passed to Enter and Fight run one below the level
 * number: Enter(14) is checked against the limits for "1-15". Mouse x positions in world units map
 * to the cells of 1-1's row: -5.55 is cell 0, -4.15 is cell 1, -2.75 is cell 2, -1.35 is cell 3
 * and 0.05 is cell 4.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.Managers;

namespace Tests
{
    /// <summary>Entering a level, preparation, choosing the team, placing characters.</summary>
    public class LevelTests
    {
        /// <summary>
        /// Cells in the manager's list order; the tests index them to match the cells they click,
        /// so Grids[1] is the cell under x -4.15.
        /// </summary>
        static List<网格> Grids => 网格管理器.Instance.GridList;

        // Cards by name in the team panel's slots (slot Card{Id}) and in the card bar.
        static string[] TeamCards() =>
            UI.TeamConfPanel.Group.GetComponentsInChildren<角色卡片>().Select(c => c.charInfoItem.Name).ToArray();
        /// <summary>
        /// Bar names in ChosenCards order, which is the order the cards were chosen.
        /// </summary>
        static string[] BarCards() => UI.CardBar.ChosenCards.Select(c => c.charInfoItem.Name).ToArray();
        /// <summary>
        /// First bar card with that name; First throws if no such card is in the bar.
        /// </summary>
        static 角色卡片 BarCard(string name) => UI.CardBar.ChosenCards.First(c => c.charInfoItem.Name == name);

        [Fact]
        public void EnteringTheFirstLevelFromTheMapPreparesGridTravellerAndTeamPanel()
        {
            using var game = new TestGame();
            // Clicks the hall button, then the map place 1-1, then waits three seconds for the
            // scene load and the camera move before checking.
            game.Run("click HallWindow/EnterButton", "click 1-1", "wait 3");
            Assert.Equal("关卡", SceneManager.GetActiveScene().name);
            Assert.Equal(LevelState.TeamConf, Level.CurrLVState);
            // 1-1 starts on normal mode with 150 primogems.
            Assert.Equal(("1-1", "普通", 150), (Level.currLevelName, Player.mode, Player.PrimogemNum));
            // 1-1 has a single row of ten cells, and the traveller stands on cell 0.
            Assert.Equal(10, Grids.Count);
            Assert.Same(Traveller, Grids[0].CurrTraveller);
            Assert.Same(Traveller, 角色管理器.Instance.travller);
            Assert.Equal(new[] { "派蒙", "安柏" }, TeamCards());
            Assert.NotNull(GameObject.Find("丘丘人"));
            // Compares the camera's x to two decimal places.
            Assert.Equal(2.5f, Camera.main.transform.position.x, 2);
            Assert.Equal("3 / 3", UI.MonolithCompletenessText.text);
            Assert.Equal("1-1", UI.LVInfoPanel.levelNumText.text);
        }

        [Fact]
        public void ChoosingTwoCardsAndStartingBeginsTheFight()
        {
            using var game = new TestGame();
            game.Enter(0);
            // Trace: 派蒙 and then 安柏 go to the bar; clicking 派蒙 in the bar sends it back; clicking
            // its slot again appends it, so the bar reads 安柏, 派蒙.
            game.Run("click Group/Card0/派蒙", "click Group/Card3/安柏", "click CardsGroup/Card0/派蒙", "click Group/Card0/派蒙");
            Assert.Equal(new[] { "安柏", "派蒙" }, BarCards());
            Assert.Contains("Name: 派蒙", game.Run("show TeamConfPanel"));
            game.Run("click ConfirmButton", "wait 2");
            Assert.Equal(LevelState.Prepare, Level.CurrLVState);
            // LastCards keeps the team slot numbers in bar order: 安柏 came from slot 3 and 派蒙 from
            // slot 0.
            Assert.Equal(new List<int> { 3, 0 }, Player.LastCards);
            // The 丘丘人 shown during team choice is gone once preparation starts.
            Assert.Null(GameObject.Find("丘丘人"));
            Assert.True(UI.StartButton.gameObject.activeSelf);
            game.Run("click StartButton");
            Assert.Equal(LevelState.Fight, Level.CurrLVState);
            Assert.False(UI.StartButton.gameObject.activeSelf);
        }

        [Fact]
        public void TutorialsShowAtLevelStartAndNewEntriesOpenThemOnce()
        {
            using var game = new TestGame();
            // Starts level Id 1 directly, with no map click.
            地图场景管理器.StartLV(1);
            game.Run("wait 1");
            // The level name banner shows within the first second, and the tutorial follows about
            // two seconds later.
            Assert.NotNull(GameObject.Find("Places_LevelName(Clone)"));
            game.Run("wait 2");
            Assert.True(UI.TutorialPanel.gameObject.activeSelf);
            Assert.Equal("队伍配置", UI.TutorialPanel.Name.text);
            Assert.Contains("队伍配置", Bag.currTutorial);
            game.Run("click TutorialPanel/CloseButton");

            // Called twice with the same topic to show that only one entry is created.
            UI.ShowTutorialEntries("元素");
            UI.ShowTutorialEntries("元素");
            Assert.Single(UI.gameObject.GetComponentsInChildren<教程条目>());
            game.Run("click 教程条目");
            Assert.Equal("元素", UI.TutorialPanel.Name.text);
            // Opening a tutorial pauses time; closing it restores scale 1 and removes the entry.
            Assert.Equal(0, Time.timeScale);
            game.Run("click TutorialPanel/CloseButton");
            Assert.Equal(1, Time.timeScale);
            Assert.Empty(UI.gameObject.GetComponentsInChildren<教程条目>());
        }

        [Fact]
        public void PlacingAmberSpendsPrimogemsAndCoolsTheCardDown()
        {
            using var game = new TestGame();
            game.Fight(0, "Card0/派蒙", "Card3/安柏");
            角色卡片 card = BarCard("安柏");
            // Selects 安柏 in the bar and hovers over cell 1; the character follows the mouse before
            // it is placed.
            game.Run("click CardsGroup/Card1/安柏", "mouse -4.15 -1.1", "wait 0.1");
            Assert.Same(card, UI.CurrCard);
            Assert.Equal(-4.15f, GameObject.Find("安柏").transform.position.x, 2);
            game.Run("press left");
            // 150 − 100 = 50, so 安柏 costs 100 primogems here.
            Assert.Equal(50, Player.PrimogemNum);
            Assert.Equal("安柏", Grids[1].currCharacter.Single().name);
            Assert.Null(UI.CurrCard);
            Assert.Equal(CardState.CD, card.CardState);
            // Half a second after placement the cooldown mask still shows 7 seconds left.
            Assert.Contains("Card1/安柏(Clone)/Mask_CDTime: 7", game.Run("wait 0.5", "show CardBar"));
            game.Run("wait 7.5");
            // After the cooldown the card is still not placeable, because 50 primogems is below
            // its cost of 100.
            Assert.Equal(CardState.NotEnoughPrimogem, card.CardState);
        }

        // Card clicks in a level do the card's work with no error from the gallery's card click.
        [Fact]
        public void CardClicksInALevelPrintNoError()
        {
            using var game = new TestGame();
            game.Enter(0);
            // Picks a team of one, confirms, waits for the camera, then clicks the bar card; none
            // of the printed output may contain "error".
            string printed = game.Run("click TeamConfPanel/Group/Card0/派蒙", "click ConfirmButton", "wait 2", "click CardsGroup/Card0/派蒙");
            Assert.DoesNotContain("error", printed);
            Assert.Same(BarCard("派蒙"), UI.CurrCard);
        }

        [Fact]
        public void TravellerMovesToAClickedCellAfterBeingSelected()
        {
            using var game = new TestGame();
            game.Fight(0, "Card0/派蒙", "Card3/安柏");
            // The first click, on cell 0, selects the traveller; the second, on cell 2, sends it
            // there; one second covers the walk.
            game.Run("mouse -5.55 -1.1", "press left", "mouse -2.75 -1.1", "press left", "wait 1");
            Assert.Equal(-2.75f, Traveller.transform.position.x, 2);
            Assert.Same(Traveller, Grids[2].CurrTraveller);
            Assert.Null(Grids[0].CurrTraveller);
            // After LeftAlt, a single click on cell 0 brings the traveller back with no click on
            // the traveller first.
            game.Run("key LeftAlt", "mouse -5.55 -1.1", "press left", "wait 1");
            Assert.Same(Traveller, Grids[0].CurrTraveller);
        }

        // Rules: rows by level name (1-1 row 2, 1-2 rows 1-3, others 0-4); 1-20 columns 6-9 are Air.
        [Fact]
        public void GridRowsAndAirColumnsFollowTheLevelName()
        {
            using var game = new TestGame();
            game.Enter(0);
            网格管理器 grids = 网格管理器.Instance;
            foreach (var (name, rows, air) in new[] { ("1-1", "2", ""), ("1-2", "123", ""), ("1-5", "01234", ""), ("1-20", "01234", "6789") })
            {
                // The list is cleared before each rebuild so the counts cover only the level just
                // built.
                grids.ClearGridList();
                grids.CreateGridsBaseColl(name, 0.3f);
                // Sorts the distinct row numbers and joins them, e.g. "123" for 1-2.
                Assert.Equal(rows, string.Concat(Grids.Select(g => (int)g.Point.y).Distinct().OrderBy(y => y)));
                // Ten cells per row: 1-2 gives 30 cells, while 1-5 and 1-20 give 50.
                Assert.Equal(10 * rows.Length, Grids.Count);
                // A cell must be Air exactly when its column digit appears in that level's air
                // string.
                Assert.All(Grids, g => Assert.Equal(air.Contains(((int)g.Point.x).ToString()), g.Type == GridType.Air));
            }
        }

        // Rules: the team panel holds the owned characters' cards; 因敌制宜 modes add and lock the level's cards.
        [Fact]
        public void TeamSlotsFollowTheMode()
        {
            using var game = new TestGame();
            game.Enter(15);
            Assert.Equal(LevelState.TeamConf, Level.CurrLVState);
            // In this 因敌制宜 level the owned 派蒙 and 安柏 stay in the team panel, while the level's
            // 兔兔伯爵 already sits in the bar.
            Assert.Equal(new[] { "派蒙", "安柏", "兔兔伯爵" }, TeamCards().Concat(BarCards()).ToArray());
            角色卡片 locked = BarCard("兔兔伯爵");
            // Clicking the locked card in the bar does not send it back.
            game.Run("click CardsGroup/Card0/兔兔伯爵");
            Assert.Equal(new[] { "兔兔伯爵" }, BarCards());
            Assert.True(locked.isLocked);

            UI.ReturnToStartButton();
            game.Run("wait 0.5");
            // Level Id 14 is checked against the limits for "1-15"; two seconds after entering it
            // is already in Prepare, with the bar filled and locked.
            game.Enter(14);
            game.Run("wait 2");
            Assert.Equal(LevelState.Prepare, Level.CurrLVState);
            Assert.Equal(Singleton<ModeManager>.Instance.LimitationInfo["1-15"], BarCards());
            Assert.All(UI.CardBar.ChosenCards, c => Assert.True(c.isLocked));
            // A level that the limits do not name gives no cards.
            Level.levelInfoItem = Game.LevelInfo.LevelInfoList[0];
            Assert.Empty(Singleton<ModeManager>.Instance.GetCards());
        }

        // Rules: no placing on the traveller, Air or disabled cells, or another character, or without primogems
        // (also in the frame they drop); a strengthened card only onto its basic character,
        // a bandage card onto the same character.
        [Fact]
        public void PlacementIsRefusedWhereTheCardCannotGo()
        {
            using var game = new TestGame();
            Bag.AddCharCard("安柏·侦察骑士");
            Bag.AddCharCard("诺艾尔");
            // The added cards sit in team slots 4 and 9; the bar ends up as 安柏 in Card0, 安柏·侦察骑士
            // in Card1 and 诺艾尔 in Card2.
            game.Fight(0, "Card3/安柏", "Card4/安柏·侦察骑士", "Card9/诺艾尔");
            // Plenty of primogems and no cooldown, so only the cell rules can refuse a placement.
            Player.PrimogemNum = 1000;
            UI.noCDMode = true;
            Grids[1].Type = GridType.Air;
            Grids[2].canPlace = false;
            // Tries 安柏 on cell 0 (the traveller), cell 1 (Air) and cell 2 (disabled); nothing is
            // placed and nothing is spent.
            game.Run("click CardsGroup/Card0/安柏", "mouse -5.55 -1.1", "press left", "mouse -4.15 -1.1", "press left", "mouse -2.75 -1.1", "press left");
            Assert.Empty(Grids.SelectMany(g => g.currCharacter));
            Assert.Equal(1000, Player.PrimogemNum);
            // 安柏 lands on cell 3; 诺艾尔 is then refused on that occupied cell, and a right click
            // drops the selection.
            game.Run("mouse -1.35 -1.1", "press left", "click CardsGroup/Card2/诺艾尔", "press left", "press right");
            Assert.Equal("安柏", Grids[3].currCharacter.Single().name);
            Assert.Null(UI.CurrCard);
            // The strengthened card is refused on empty cell 4 and stays selected for the next
            // click.
            game.Run("mouse 0.05 -1.1", "click CardsGroup/Card1/安柏·侦察骑士", "press left");
            Assert.Empty(Grids[4].currCharacter);
            // The still-selected strengthened card goes onto 安柏 at cell 3, then 诺艾尔 onto cell 4.
            game.Run("mouse -1.35 -1.1", "press left", "click CardsGroup/Card2/诺艾尔", "mouse 0.05 -1.1", "press left");
            角色基类 first = Grids[4].currCharacter.Single();
            // Placing 诺艾尔 again onto the 诺艾尔 at cell 4 replaces it with a new instance.
            game.Run("click CardsGroup/Card2/诺艾尔", "press left");
            Assert.Equal("安柏·侦察骑士", Grids[3].currCharacter.Single().name);
            Assert.Equal("诺艾尔", Grids[4].currCharacter.Single().name);
            Assert.NotSame(first, Grids[4].currCharacter.Single());

            // Primogems fall below the cost of 100 just before the click, in the same frame.
            Player.PrimogemNum = 50;
            game.Run("click CardsGroup/Card0/安柏");
            Assert.Equal(CardState.NotEnoughPrimogem, BarCard("安柏").CardState);
            Assert.Null(UI.CurrCard);
        }
    }
}
