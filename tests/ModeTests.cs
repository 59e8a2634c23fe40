/*
 * Covers the modes beyond plain placement: the conveyor belt and its weighted draws, 坚不可摧's
 * refunds, the dragon boss's stages, wind-walk seeds, endless and challenge mode, and spiral abyss
 * chambers with their buffs, timer, score and stars. Tests seed Unity's Random before the draws
 * they rely on, so belt contents, seeds and buff offers repeat from run to run. State specific to
 * a mode, such as the buff list or the countdown, is set directly on the managers so an outcome is
 * reached within seconds.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.Managers;

namespace Tests
{
    /// <summary>Level modes, the boss, wind-walk, endless and challenge, the spiral abyss.</summary>
    public class ModeTests
    {
        /// <summary>
        /// Returns the cell under a world point, the same lookup a mouse click resolves to.
        /// </summary>
        static 网格 Cell(float x, float y) => 网格管理器.Instance.GetGridByWorldPos(new Vector2(x, y));
        /// <summary>
        /// Cards currently on the belt, in hierarchy order.
        /// </summary>
        static 角色卡片[] Belt() => UI.ConveyerBelt.gameObject.GetComponentsInChildren<角色卡片>();

        [Fact]
        public void ConveyorBeltBringsFreeCardsThatArePlacedLikeAnyCard()
        {
            using var game = new TestGame();
            // Fixes the seed so the belt's first draws are the same on every run.
            Random.InitState(3);
            game.Enter(9);
            Assert.Equal(LevelState.Prepare, Level.CurrLVState);
            Assert.True(UI.ConveyerBelt.gameObject.activeSelf);
            Assert.False(UI.CardBar.gameObject.activeSelf);
            // After 6.5 seconds two cards have arrived.
            game.Run("wait 6.5");
            Assert.Equal(2, Belt().Length);
            角色卡片 card = Belt()[0];
            string name = card.charInfoItem.Name;
            game.Run("click ConveyerBelt/" + name, "mouse -4.15 -1.1", "press left", "wait 0.1");
            Assert.Equal(name, Cell(-4.15f, -1.1f).currCharacter.Single().name);
            // Belt cards are free: primogems stay at 150.
            Assert.Equal(150, Player.PrimogemNum);
            // Unity's overloaded == reports the placed belt card's destroyed object as null.
            Assert.True(card == null);
            // Starts the coroutine that adds three cards of Id 14; the one card left on the belt
            // comes before them, hence Skip(1).
            Level.StartCoroutine(UI.ConveyerBelt.CreateCards(3, 14));
            game.Run("wait 1.1");
            Assert.Equal(new[] { "琴", "琴", "琴" }, Belt().Skip(1).Select(c => c.charInfoItem.Name));
        }

        // Rule: the belt draws each of the level's cards in proportion to its weight.
        [Fact]
        public void BeltDrawsFollowTheLevelWeights()
        {
            using var game = new TestGame();
            game.Enter(9);
            Random.InitState(7);
            // Counts 20000 draws by card name; the seed fixes the sequence.
            var counts = Enumerable.Range(0, 20000).Select(_ => UI.ConveyerBelt.DrawCard().Name).GroupBy(n => n).ToDictionary(g => g.Key, g => g.Count());
            var items = Singleton<ModeManager>.Instance.conveyerBeltLevelInfo.Find(l => l.levelName == "1-10").conveyerBeltInfo;
            float total = items.Sum(i => i.weight);
            // Every weighted card is drawn, and no other card is.
            Assert.Equal(items.Count, counts.Count);
            // Each card's share must lie within 0.015 of weight/total; a weight of 3 out of 10
            // accepts 0.285 to 0.315, about four and a half standard deviations at this sample
            // size.
            Assert.All(items, i => Assert.InRange(counts[i.cardName] / 20000f, i.weight / total - 0.015f, i.weight / total + 0.015f));
        }

        // 坚不可摧 fixes the primogems and refunds in full during preparation (the 因敌制宜 modes'
        // locked cards are LevelTests.TeamSlotsFollowTheMode).
        [Fact]
        public void IndestructibleFixesPrimogemsAndRefundsInFullBeforeTheFight()
        {
            using var game = new TestGame();
            game.Enter(12);
            // This mode starts in team choice with 4000 primogems.
            Assert.Equal((LevelState.TeamConf, 4000), (Level.CurrLVState, Player.PrimogemNum));
            game.Run("click Group/Card3/安柏", "click ConfirmButton", "wait 2");
            game.Run("click CardsGroup/Card0/安柏", "mouse -4.15 -1.1", "press left", "wait 0.1");
            // 4000 − 100 for 安柏 = 3900.
            Assert.Equal(3900, Player.PrimogemNum);
            // Tab and then a click on the placed 安柏 removes it while the level is still in
            // preparation, and the full 100 comes back.
            game.Run("key Tab", "mouse -4.15 -1.1", "press left", "wait 3");
            Assert.Equal(4000, Player.PrimogemNum);
            Assert.Empty(Cell(-4.15f, -1.1f).currCharacter);
        }

        // The boss enters at preparation, starts the fight when its entrance ends, summons
        // waves, and on reaching stage 3 plays the dialogue and sends cards down the belt.
        [Fact]
        public void BossLevelRunsThroughTheDragonsStages()
        {
            using var game = new TestGame();
            Random.InitState(1);
            // Seed 1 fixes the waves the dragon summons.
            game.Enter(19);
            风魔龙 boss = GameObject.Find("风魔龙").GetComponent<风魔龙>();
            Assert.Equal((LevelState.Prepare, 1), (Level.CurrLVState, Level.BossStage));
            Assert.NotNull(GameObject.Find("Boss血条(Clone)"));
            // On the boss level the boss health bar shows and the level info panel stays hidden.
            Assert.False(UI.LVInfoPanel.gameObject.activeSelf);
            // After about ten seconds of entrance the fight starts by itself, with no StartButton
            // click.
            game.Run("wait 10.2");
            Assert.Equal(LevelState.Fight, Level.CurrLVState);
            game.Run("wait 6.5");
            Assert.Equal(1, Level.currWave);
            Assert.True(魔物刷新管理器.Instance.currAkumas.Count > 1);

            // In stage 1 even an overwhelming hit leaves the dragon paralyzed rather than dead.
            boss.Hurt(100000);
            Assert.Equal(AkumaState.Paralyzed, boss.CurrState);
            // About eight seconds later it recovers into stage 2 and walks, and the level's
            // BossStage follows it.
            game.Run("wait 8.1");
            Assert.Equal((2, 2, AkumaState.Walk), (boss.stage, Level.BossStage, boss.CurrState));
            // A hit of Hp − 0.4·maxHp leaves exactly 40%: at 1000 max and full health it takes 600
            // and keeps 400, still in stage 2, and the next point of damage moves it to stage 3.
            boss.Hurt(boss.Hp - boss.maxHp * 0.4f);
            Assert.Equal(2, boss.stage);
            boss.Hurt(1);
            Assert.Equal((3, 3, 0.5f), (boss.stage, Level.BossStage, boss.DefBonus));
            game.Run("wait 1.1");
            // The last three belt cards have Id 14, the Id of the 琴 cards in the belt test.
            Assert.All(Belt().TakeLast(3), c => Assert.Equal(14, c.charInfoItem.Id));
            Assert.Contains("Text: 风魔龙的眼睛变红了！", game.Run("show DialogueManager"));
            // A click closes the first line of dialogue, and 4.1 seconds later the line about the
            // belt appears.
            game.Run("click DialogueManager/Panel", "wait 4.1");
            Assert.Contains("Text: 看，传送带上来了", game.Run("show DialogueManager"));
            game.Run("click DialogueManager/Panel");
            Assert.False(DialogueManager.Instance.Panel.activeSelf);

            // Killing the dragon wins the level about three seconds later.
            boss.Hurt(boss.Hp);
            game.Run("wait 3.1");
            Assert.Equal(LevelState.Victory, Level.CurrLVState);
        }

        [Fact]
        public void WindWalkDropsSeedsThatLiftTheTraveller()
        {
            using var game = new TestGame();
            Random.InitState(2);
            game.Fight(16, "Card0/派蒙");
            game.Run("wait 1.1");
            风种子 seed = Object.FindObjectOfType<风种子>();
            网格 cell = 网格管理器.Instance.GetGridByWorldPos(seed.transform.position);
            // The seed's lineNum equals the row of the cell it fell on.
            Assert.Equal((int)cell.Point.y, seed.lineNum);
            Vector3 at = Traveller.transform.position;
            // Selects the traveller at its own position, then clicks the seed's cell; reaching the
            // seed lifts the traveller and hides the seed.
            game.Run($"mouse {at.x} {at.y}", "press left", $"mouse {cell.Position.x} {cell.Position.y}", "press left", "wait 2");
            Assert.True(Traveller.isFlying);
            Assert.False(seed.gameObject.activeSelf);

            魔物刷新管理器.Instance.CreateAkuma("风史莱姆", false, 2, new Vector2(5, 0));
            魔物基类 slime = GameObject.Find("风史莱姆").GetComponent<魔物基类>();
            // A 1-point physical hit from the flying traveller on the wind slime reports the
            // slime's full maxHp as the first item of the result.
            Assert.Equal(slime.maxHp, 伤害计算器.Instance.HurtAkuma(1, Element.物理, 0, Traveller, slime, "usual").Item1);
            float hp = Traveller.Hp;
            Traveller.Hurt(100);
            // While flying, the traveller takes no damage.
            Assert.Equal(hp, Traveller.Hp);
        }

        // The map's endless button opens the abyss screen; choosing endless plays level 1000,
        // timed upwards; challenge mode multiplies enemy health by 2.5.
        [Fact]
        public void EndlessInChallengeModeCountsUpAndToughensEnemies()
        {
            using var game = new TestGame();
            // Having 1-20 cleared makes the endless entry available on the map.
            Bag.AddLevel("1-20");
            Player.challengeMode = true;
            game.Run("click HallWindow/EnterButton", "click Endless1Button", "wait 1");
            Assert.True(UI.SpiralAbyssPanel.gameObject.activeSelf);
            // Endless: choose 派蒙, confirm, start, then fight for 15 seconds.
            game.Run("click EndlessButton", "wait 3", "click Group/Card0/派蒙", "click ConfirmButton", "wait 2", "click StartButton", "wait 15");
            Assert.Equal((1000, 1), (Level.currLevelId, Level.currWave));
            // The timer counts up, so 15 seconds reads 00:15.
            Assert.Contains("timerText: 00:15", game.Run("show timer"));
            魔物基类 akuma = 魔物刷新管理器.Instance.currAkumas[0];
            // Challenge mode: the first spawned enemy has 2.5 times its listed MaxHp.
            Assert.Equal(akuma.akumaInfo.MaxHp * 2.5f, akuma.maxHp);
        }

        // The abyss screen → a buff before the chamber → the fight against the clock and the
        // score → the settlement → the next chamber.
        [Fact]
        public void SpiralAbyssChamberFromBuffToSettlementAndOn()
        {
            using var game = new TestGame();
            Bag.AddLevel("1-20");
            Random.InitState(6);
            // Choosing 深境螺旋1 opens chamber 1-1 at its buff choice.
            game.Run("click HallWindow/EnterButton", "click Endless1Button", "wait 1", "click 深境螺旋1", "wait 1");
            Assert.Equal("深境螺旋1-1", Level.currLevelName);
            var cards = UI.ChooseBuffPanel.Group.GetComponentsInChildren<Buff卡片>();
            // The offered buffs depend on the seed, so the card is found by its name rather than
            // its position.
            int pick = System.Array.FindIndex(cards, c => c.Name.text == "原石迸发");
            game.Run($"click ChooseBuffPanel/Group/Buff卡片[{pick}]", "click ChooseBuffPanel/ConfirmButton", "wait 3");
            Assert.Equal(new[] { "原石迸发" }, Singleton<Buff管理器>.Instance.buffList);
            game.Run("click Group/Card0/派蒙", "click ConfirmButton", "wait 2");
            // With 原石迸发 taken, the chamber starts at 500 primogems.
            Assert.Equal(500, Player.PrimogemNum);
            game.Run("click StartButton", "wait 1");
            // One second into the fight the timer reads 02:5x, counting down from three minutes.
            Assert.Contains("timerText: 02:5", game.Run("show timer"));
            Level.Score += 350;
            Assert.Contains("当前分数：\\n350", game.Run("show score"));
            // A five-second countdown ends the chamber quickly, and running out of time counts as
            // a victory.
            UI.timer.SetCountdownDuration(5);
            UI.timer.SwitchToCountdown(true);
            game.Run("wait 5.1");
            Assert.Equal(LevelState.Victory, Level.CurrLVState);
            // In this chamber 350 points give one star, and one star rewards 100 mora.
            Assert.Contains("StarText: ★☆☆", game.Run("show SpiralAbyssVictoryPanel"));
            Assert.Equal(100, Bag.MoraNum.Value);
            game.Run("click SpiralAbyssVictoryPanel/NextLevelButton", "wait 1");
            Assert.Equal("深境螺旋1-2", Level.currLevelName);
            Assert.True(UI.ChooseBuffPanel.gameObject.activeSelf);
        }

        // A won chamber ends its fight: the monsters left are cleared, and the traveller's
        // death afterwards neither turns it into a defeat nor changes the score.
        [Fact]
        public void AWonChamberEndsItsFight()
        {
            using var game = new TestGame();
            Random.InitState(6);
            // Enter(1001) starts a chamber directly at its buff choice.
            game.Enter(1001);
            game.Run("click ChooseBuffPanel/Group/Buff卡片[0]", "click ChooseBuffPanel/ConfirmButton", "wait 3",
                "click Group/Card0/派蒙", "click ConfirmButton", "wait 2", "click StartButton", "wait 20");
            Assert.NotEmpty(魔物管理器.Instance.akumas);
            // Cutting the countdown to half a second ends the chamber while monsters are still
            // alive.
            UI.timer.SetCountdownDuration(0.5f);
            UI.timer.SwitchToCountdown(true);
            game.Run("wait 0.6");
            Assert.Empty(魔物管理器.Instance.akumas);
            int score = Level.Score;
            // Kills the traveller after the win, then waits thirty seconds for any later defeat to
            // show.
            Traveller.Hurt(Traveller.Hp);
            game.Run("wait 30");
            Assert.Equal((LevelState.Victory, score), (Level.CurrLVState, Level.Score));
            Assert.False(UI.DefeatedPanel.gameObject.activeSelf);
            Assert.Empty(魔物管理器.Instance.akumas);
        }

        // Rule: the buffs whose effects live in Buff管理器: 速战速决 doubles a card's cost and quarters its
        // cooldown; 右支左绌 costs units on the two left columns 5% of their health a second.
        [Fact]
        public void BuffManagerAppliesCostCooldownAndColumnEffects()
        {
            using var game = new TestGame();
            game.Fight(0, "Card3/安柏");
            // Puts the buffs straight into the list, with no buff choice.
            Singleton<Buff管理器>.Instance.buffList.AddRange(new[] { "速战速决", "右支左绌" });
            Player.PrimogemNum = 1000;
            角色卡片 card = UI.CardBar.ChosenCards[0];
            game.Run("wait 0.1", "click CardsGroup/Card0/安柏", "mouse -4.15 -1.1", "press left", "wait 1");
            // Doubled cost: 1000 − 2 × 100 = 800.
            Assert.Equal((800, CardState.CD), (Player.PrimogemNum, card.CardState));
            角色基类 amber = Cell(-4.15f, -1.1f).currCharacter.Single();
            // After about a second in column 1 there has been one 5% tick: Hp = 0.95 × actMaxHp,
            // to one decimal.
            Assert.Equal(amber.actMaxHp * 0.95f, amber.Hp, 1);
            game.Run("wait 0.8");
            // About 1.8 seconds after placement the card is ready again, where LevelTests shows 安柏
            // with 7 seconds left after half a second.
            Assert.Equal(CardState.CanPlace, card.CardState);
        }

        // Rule: one star for each of Score_1Star, Score_2Star, Score_3Star reached; a reward row per star.
        [Fact]
        public void StarsCountTheThresholdsReached()
        {
            using var game = new TestGame();
            game.Enter(1004);
            // Each threshold counts as reached at its exact score: 399 gives no star, 400 one, 700
            // and 999 two, and 1000 three.
            foreach (var (score, stars) in new[] { (399, "☆☆☆"), (400, "★☆☆"), (700, "★★☆"), (999, "★★☆"), (1000, "★★★") })
            {
                Level.Score = score;
                // Show is called again for each score so the stars are recomputed.
                UI.SpiralAbyssVictoryPanel.Show();
                game.Run("wait 0.1");
                Assert.Contains("StarText: " + stars, game.Run("show SpiralAbyssVictoryPanel"));
                var rows = UI.SpiralAbyssVictoryPanel.Group.GetComponentsInChildren<深境螺旋奖励条目>();
                // The number of completed reward rows must equal the number of filled stars.
                Assert.Equal(stars.Count(c => c == '★'), rows.Count(r => r.completed.activeSelf));
            }
        }
    }
}
