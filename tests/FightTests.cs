/*
 * Runs fights in level 1-1 through TestGame's scripted input and checks combat state read straight
 * from the game's managers. Fight builds each game: it seeds Random, lets a callback change the
 * bag before the level is entered, then picks the team and starts the fight. Place puts a card
 * from the bar onto the middle row, with X turning a column into the x the mouse command takes,
 * and Spawn adds a monster at a world x. Tests then advance simulated time with wait commands, or
 * call damage and reaction methods directly and compare exact numbers.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;
using static Tests.Managers;

namespace Tests
{
    /// <summary>Pickups, waves, combat, reactions, burst, retreat, speed, pause and settings.</summary>
    public class FightTests
    {
        static GameConf Conf => Game.GameConf;
        /// <summary>
        /// ToArray takes a snapshot, so later spawns or deaths don't change an array that a test is
        /// holding.
        /// </summary>
        static 魔物基类[] Akumas => 魔物管理器.Instance.akumas.ToArray();

        /// <summary>
        /// Level 1-1 entered (after own changes the bag) with the given team (slot and name; default 派蒙
        /// and 安柏) and the fight started.
        /// </summary>
        static TestGame Fight(int seed, System.Action<BagManager> own = null, params string[] team)
        {
            // The game is returned undisposed, and each caller owns it with a using declaration.
            var game = new TestGame();
            // Seeded before the bag callback and the level entry so that waves and random rolls
            // repeat between runs.
            Random.InitState(seed);
            // Runs before entering, so cards added here can be picked for the team.
            own?.Invoke(Bag);
            // Team order sets bar order: with the default team, bar 0 is 派蒙 and bar 1 is 安柏, which
            // is what Place's barIndex expects.
            game.Fight(0, team.Length > 0 ? team : new[] { "Card0/派蒙", "Card3/安柏" });
            return game;
        }

        /// <summary>Takes the bar's card and presses on the middle row's cell of that column.</summary>
        static 角色基类 Place(TestGame game, int barIndex, string name, int column)
        {
            // Clicks the card, then presses at y -1.1, the middle row, which is row 2 in a grid
            // cell's Point.
            game.Run($"click CardsGroup/Card{barIndex}/{name}", "mouse " + X(column) + " -1.1", "press left");
            // Finds the cell whose Point is (column, 2) and returns the last character on it, the
            // one just placed; First throws if no such cell exists.
            return 网格管理器.Instance.GridList.First(g => g.Point == new Vector2(column, 2)).currCharacter.Last();
        }

        /// <summary>
        /// Column 0 is at -5.55 and each column is 1.4 further right, so column 3 gives -1.35; the
        /// invariant culture keeps a decimal point in the command text.
        /// </summary>
        static string X(int column) => (-5.55f + 1.4f * column).ToString(CultureInfo.InvariantCulture);

        static 魔物基类 Spawn(string name, float x)
        {
            // Last relies on the new monster being added at the end of the manager's list.
            魔物刷新管理器.Instance.CreateAkuma(name, false, 2, new Vector2(x, 0));
            return Akumas.Last();
        }

        [Fact]
        public void PrimogemsFlyToTheBarWhileMoraAndOrbsAreCounted()
        {
            using var game = Fight(1);
            Place(game, 0, "派蒙", 1);
            // The count is 100 right after placing, and 50 more arrive within the next 11.6
            // seconds.
            Assert.Equal(100, Player.PrimogemNum);
            game.Run("wait 11.6");
            Assert.Equal(150, Player.PrimogemNum);
            Assert.Contains("PrimogemNumText: 150", game.Run("show CardBar"));
            原石 gem = Object.FindObjectOfType<原石>();
            // The bar's 原石 icon is the point that the dropped gem flies toward.
            Vector3 bar = UI.CardBar.transform.Find("原石").position;
            float before = Vector3.Distance(gem.transform.position, bar);
            game.Run("wait 0.5");
            Assert.True(Vector3.Distance(gem.transform.position, bar) < before);
            game.Run("wait 1.5");
            Assert.True(gem == null);

            // Pooled drops are set up directly at the origin; the second Init argument is the
            // amount collected, 25 Mora and 3 charge.
            ObjectPoolManager.Instance.GetObject(Conf.摩拉.name, Conf.摩拉).GetComponent<摩拉>().Init(Vector3.zero, 25);
            ObjectPoolManager.Instance.GetObject(Conf.元素晶球.name, Conf.元素晶球).GetComponent<元素晶球>().Init(Vector3.zero, 3);
            game.Run("wait 0.6");
            Assert.Equal(25, Bag.MoraNum.Value);
            Assert.Contains("MoraNumText: 25", game.Run("show UIManager"));
            // The orb feeds Player.ChargingValue, not the bag.
            Assert.Equal(3, Player.ChargingValue);
        }

        [Fact]
        public void AWaveSpawnsGoblinsThatWalkBiteAndDie()
        {
            using var game = Fight(2);
            // Column 6 puts 派蒙 at x 2.85, in the goblins' path, and 安柏 at column 3 (-1.35) shoots
            // along the same row.
            角色基类 paimon = Place(game, 0, "派蒙", 6);
            Place(game, 1, "安柏", 3);
            // 14.5 seconds is enough for wave 1 to come with seed 2.
            game.Run("wait 14.5");
            Assert.Equal(1, Level.currWave);
            魔物基类[] wave = Akumas;
            Assert.NotEmpty(wave);
            // Every goblin of the wave starts on row 2 beyond x 8, to the right of all the cells.
            Assert.All(wave, a => Assert.True(a.name == "丘丘人" && a.CurrGrid.Point.y == 2 && a.transform.position.x > 8));
            float x = wave[0].transform.position.x;
            game.Run("wait 8");
            // Eight seconds later the first goblin has moved one cell (1.4) to the left; precision
            // 0 compares whole numbers after rounding, so this is a loose check.
            Assert.Equal(x - 1.4f, wave[0].transform.position.x, 0);
            Assert.Contains(wave, a => a.Hp < a.maxHp);
            game.Run("wait 40");
            // By now at least one goblin has been killed and 派蒙 has been bitten.
            Assert.Contains(wave, a => a == null);
            Assert.True(paimon.Hp < 300);
        }

        [Fact]
        public void AShooterStopsAimsAndShootsAlongItsLane()
        {
            using var game = Fight(3);
            角色基类 paimon = Place(game, 0, "派蒙", 1);
            魔物基类 shooter = Spawn("射手丘丘人", 7.5f);
            game.Run("wait 1.5");
            Assert.Equal(AkumaState.Aim, shooter.CurrState);
            game.Run("wait 5");
            // Its x stays within 0.3 of where it spawned, so it has stopped walking.
            Assert.InRange(shooter.transform.position.x, 7.2f, 7.5f);
            // Hp is at most 240 and a multiple of 30: its shots land as whole 30-point hits, two
            // or more of them if 派蒙 starts at 300.
            Assert.True(paimon.Hp <= 240 && paimon.Hp % 30 == 0);

            // Two breaks while aiming let a knockback through.
            float x = shooter.transform.position.x;
            game.Run("wait 0.5");
            // The breaks come half a second into the aim, and the 0.5 knockback follows 0.1
            // seconds later.
            shooter.AddBreak(2, null);
            game.Run("wait 0.1");
            shooter.BeRepulsed(0.5f, 0.3f, null, "test");
            game.Run("wait 0.3");
            // A greater x means it was pushed back to the right, away from the characters.
            Assert.True(shooter.transform.position.x > x);
        }

        [Fact]
        public void ArrowsAndSlashesHitThroughShieldsWithNumbersAndBars()
        {
            using var game = Fight(4);
            Place(game, 1, "安柏", 3);
            // The shielded goblin at x 3 is in 安柏's lane; the plain one at -4.6 sits near the
            // traveller and is expected to be hurt with no card placed beside it.
            魔物基类 goblin = Spawn("木盾丘丘人", 3);
            魔物基类 nearTraveller = Spawn("丘丘人", -4.6f);
            game.Run("wait 3");
            Assert.True(goblin.Shield.Hp < goblin.Shield.MaxHp);
            // So far the arrows have hit only the shield: its Hp fell while the goblin's stayed
            // full.
            Assert.Equal(goblin.maxHp, goblin.Hp);
            Assert.True(nearTraveller.Hp < nearTraveller.maxHp);
            // Physical damage equal to MaxHp breaks the shield, and after that the arrows reach
            // the goblin.
            goblin.Shield.OnHurt(goblin.Shield.MaxHp, Element.物理, 1, 1);
            Assert.False(goblin.Shield.gameObject.activeSelf);
            game.Run("wait 1.5");
            Assert.True(goblin.Hp < goblin.maxHp);
            string shown = game.Run("show 血条");
            // 75 is 1.5 × 50, the same crit factor behind 108 = 1.5 × 72 in
            // DamageAppliesBonusCritDefenceAndResistance.
            Assert.Matches(@"伤害数字\(Clone\)/Text: (50|75!)", shown);
            // Takes the first active bar under the UI's 血条 object, which is one showing for a hurt
            // monster.
            血条 bar = UI.transform.Find("血条").gameObject.GetComponentsInChildren<血条>().First(b => b.gameObject.activeSelf);
            Player.showHealthBar = false;
            // One frame passes so the bar picks up the changed setting.
            game.Run("wait 0.1");
            Assert.False(bar.整体.activeSelf);
            Assert.False(bar.血量条.gameObject.activeInHierarchy);
        }

        [Fact]
        public void BennettsFieldPutsFireOnTheCharactersNearby()
        {
            // The callback gives the bag 班尼特's card before the team is picked, and team order
            // makes 安柏 bar 0 and 班尼特 bar 1.
            using var game = Fight(5, bag => bag.AddCharCard("班尼特"), "Card3/安柏", "Card17/班尼特");
            // Enough primogems to pay for both placements.
            Player.PrimogemNum = 1000;
            角色基类 amber = Place(game, 0, "安柏", 3);
            Place(game, 1, "班尼特", 4);
            game.Run("wait 1.5");
            Assert.Contains(Element.火, amber.ElementOnBody);
            Assert.True(amber.buffs.ContainsKey("班尼特鼓舞领域"));
            // atkBonus must be 1.5, within two decimals.
            Assert.Equal(1.5f, amber.atkBonus, 2);
            Assert.Empty(网格管理器.Instance.GridList[4].currCharacter);
        }

        // 温迪's field gives an energy orb for each monster it hits from its first physics step on.
        [Fact]
        public void VentisFieldGivesEnergyForEachMonster()
        {
            using var game = Fight(3, bag => bag.AddCharCard("温迪"), "Card18/温迪");
            Spawn("丘丘人", 2);
            Spawn("丘丘人", 4);
            Spawn("水史莱姆", 6);
            // This short wait lets the three monsters enter the scene before 温迪's field appears.
            game.Run("wait 0.05");
            // 温迪 goes at column 3 (-1.35), and the monsters at x 2, 4 and 6 are to its right on
            // the same row.
            Place(game, 0, "温迪", 3);
            game.Run("wait 1");
            // Three monsters give three energy, one orb each.
            Assert.Equal(3, Player.ChargingValue);
        }

        [Fact]
        public void BurstByKeyClickOrDragSpendsEnergy()
        {
            // Marks 1-3 as cleared, which ClearingTheThirdLevelShowsTheBurstIconFromTheNext ties
            // to the burst icon being shown.
            using var game = Fight(6, bag => bag.AddLevel("1-3"));
            角色基类 amber = Place(game, 1, "安柏", 3);
            Player.ChargingValue = 100;
            // Q followed by a press on 安柏's cell spends 40 of the 100, leaving 60.
            game.Run("key Q", "mouse " + X(3) + " -1.1", "press left");
            Assert.Equal(60, Player.ChargingValue);
            Assert.True(amber.isQing);
            game.Run("wait 2.5");
            Assert.False(amber.isQing);
            // The mouse is still over 安柏's cell, so the press aims the clicked burst there: 60 −
            // 40 = 20.
            game.Run("click ElementalBurstIcon", "press left");
            Assert.Equal(20, Player.ChargingValue);
            // With only 20 left, less than 40, the drag spends nothing and shows the tip.
            game.Run("drag ElementalBurstIcon " + X(3) + " -1.1");
            Assert.Equal(20, Player.ChargingValue);
            Assert.Contains("需要40点能量", game.Run("show Tips"));
        }

        [Fact]
        public void RetreatByTabClickOrDragRefundsByTheGoodsOwned()
        {
            using var game = Fight(7, null, "Card3/安柏");
            Player.PrimogemNum = 1000;
            // Goods accumulate across rounds. Round three owns both 简易 and 精致 yet expects 20, not
            // 30, so only the best good owned sets the refund; round one owns none and gets
            // nothing back.
            foreach (var (goods, refund, how) in new[] { ("", 0, "key Tab"), ("简易派蒙搜身器", 10, "click PaimonRetreat"), ("精致派蒙搜身器", 20, "drag"), ("豪华派蒙搜身器", 30, "key Tab") })
            {
                if (goods != "")
                    Bag.AddGood(goods);
                // Set each round so 安柏 can be placed again on the same cell without waiting for
                // the cooldown.
                UI.noCDMode = true;
                Place(game, 0, "安柏", 3);
                // Read after placing, so only the refund from the retreat counts.
                int before = Player.PrimogemNum;
                // A drag goes straight to the cell; Tab or a click on PaimonRetreat picks retreat
                // mode, which then needs a press on the cell.
                game.Run(how == "drag" ? "drag PaimonRetreat " + X(3) + " -1.1" : how);
                if (how != "drag")
                    game.Run("mouse " + X(3) + " -1.1", "press left");
                game.Run("wait 2.5");
                Assert.Empty(网格管理器.Instance.GridList[3].currCharacter);
                Assert.Equal(before + refund, Player.PrimogemNum);
            }
        }

        // Speed is ignored outside a fight.
        [Fact]
        public void SpeedPauseAndSettingsInTheLevel()
        {
            using var game = new TestGame();
            // Enter stops before team selection, and the RightArrow below is checked in that
            // state.
            game.Enter(0);
            game.Run("key RightArrow");
            Assert.Equal(1, Time.timeScale);
            game.Run("click Group/Card3/安柏", "click ConfirmButton", "wait 2", "click StartButton", "key RightArrow");
            // RightArrow after the start doubles time and shows the Speed2 marker.
            Assert.Equal((2f, true), (Time.timeScale, UI.Speed2.activeSelf));
            game.Run("click SpeedButton");
            Assert.Equal(1, Time.timeScale);
            // Back to double speed, then Space pauses the game.
            game.Run("click SpeedButton", "key Space");
            设置面板 panel = UI.SetPanel;
            // Space pauses with the set panel up but its children, the settings, hidden; Escape
            // later shows them.
            Assert.Equal((0f, true, false), (Time.timeScale, panel.gameObject.activeSelf, panel.children.activeSelf));
            // Space resumes the game and LeftArrow drops back to normal speed.
            game.Run("key Space", "key LeftArrow");
            Assert.Equal(1, Time.timeScale);
            角色基类 amber = Place(game, 0, "安柏", 3);
            amber.Hurt(10);
            game.Run("wait 0.1");
            Assert.NotNull(UI.GetComponentInChildren<伤害数字>());
            // A second passes before the settings change, so that the number from the first hurt
            // is not what the final Assert.Null sees.
            game.Run("wait 1");

            game.Run("key Escape");
            Assert.Equal((0f, true), (Time.timeScale, panel.children.activeSelf));
            // Sets the music volume to 0.25 and turns off both the damage numbers and the health
            // bars.
            game.Run("slider bgmSlider 0.25", "click ShowHurtNumButton", "click ShowHealthBarButton");
            Assert.Equal(0.25f, Singleton<AudioManager>.Instance.bgmAudioSource.volume);
            Assert.False(Player.showHurtNum || Player.showHealthBar);
            game.Run("key Escape");
            Assert.Equal(1, Time.timeScale);
            // With damage numbers off, a new hurt shows no 伤害数字.
            amber.Hurt(10);
            game.Run("wait 0.1");
            Assert.Null(UI.GetComponentInChildren<伤害数字>());
        }

        // Rule: damage = atk × bonuses × crit × (1 − defence) × (1 − resistance); crit only on usual hits; 1/10 on characters for 超载.
        [Fact]
        public void DamageAppliesBonusCritDefenceAndResistance()
        {
            using var game = Fight(8);
            角色基类 amber = Place(game, 1, "安柏", 3);
            魔物基类 goblin = Spawn("丘丘人", 8);
            // With these values a hit of 100 is 100 × 1.2 × (1 − 0.2) × (1 − 0.25) = 72 before any
            // crit.
            amber.atkBonus = 1.2f;
            // critRate 1 makes every usual hit a crit.
            amber.critRate = 1;
            goblin.DefBonus = 0.2f;
            goblin.ElementDamageDef[Element.物理] = 0.25f;
            var calc = 伤害计算器.Instance;
            // 108 = 72 × 1.5, so a crit multiplies by 1.5, while the 碎冰 hit below stays at 72 with
            // no crit.
            Assert.Equal((108f, true), Round(calc.HurtAkuma(100, Element.物理, 0, amber, goblin, "usual")));
            Assert.Equal((72f, false), Round(calc.HurtAkuma(100, Element.物理, 0, amber, goblin, "碎冰")));
            Assert.Equal(20f, calc.HurtChara(200, Element.火, 0, amber, goblin, "超载"));
        }

        /// <summary>
        /// Rounds the damage to two decimals so float noise such as 107.99999 still equals 108; the
        /// crit flag passes through unchanged.
        /// </summary>
        static (float, bool) Round((float Value, bool Crit) r) => ((float)System.Math.Round(r.Value, 2), r.Crit);

        // Rule: each reaction's result on an enemy.
        [Fact]
        public void ReactionsOnAnEnemy()
        {
            using var game = Fight(9);
            var react = 元素反应管理器.Instance;
            // Each call clears all monsters, then applies two elements in order to a fresh 丘丘人 at
            // x 8, so every case starts clean; monsters from earlier cases are gone after the next
            // call.
            魔物基类 Hit(Element first, Element second)
            {
                魔物管理器.Instance.ClearAkuma();
                魔物基类 monster = Spawn("丘丘人", 8);
                react.ElementalReactions(first, 1, 0, monster);
                react.ElementalReactions(second, 1, 0, monster);
                return monster;
            }
            魔物基类 frozen = Hit(Element.水, Element.冰);
            Assert.True(frozen.isFrozen && frozen.ElementOnBody.SequenceEqual(new[] { Element.冻结 }));
            react.ElementalReactions(Element.岩, 1, 0, frozen);
            // Shattering the freeze with 岩 costs exactly 400 Hp and ends the freeze.
            Assert.Equal(frozen.maxHp - 400, frozen.Hp);
            Assert.False(frozen.isFrozen);

            魔物基类 charged = Hit(Element.水, Element.雷);
            // The 450 from 水 and 雷 lands over time, hence the 3.2-second wait.
            game.Run("wait 3.2");
            Assert.Equal(charged.maxHp - 450, charged.Hp);
            Assert.Empty(charged.ElementOnBody);

            魔物基类 overloaded = Hit(Element.火, Element.雷);
            game.Run("wait 0.1");
            Assert.Empty(overloaded.ElementOnBody);
            Assert.Equal(overloaded.maxHp - 200, overloaded.Hp);

            魔物基类 superconducted = Hit(Element.冰, Element.雷);
            game.Run("wait 0.1");
            Assert.Empty(superconducted.ElementOnBody);
            // Physical resistance becomes -0.25, so later physical hits deal 1 − (−0.25) = 1.25
            // times as much.
            Assert.Equal(-0.25f, superconducted.ElementDamageDef[Element.物理]);

            魔物基类 swirled = Hit(Element.火, Element.风);
            // Spawned one unit right of the swirled monster after the reaction call; the wait lets
            // the swirl spread 火 to it.
            魔物基类 neighbour = Spawn("丘丘人", 9);
            game.Run("wait 0.1");
            Assert.Empty(swirled.ElementOnBody);
            Assert.Equal(new[] { Element.火 }, neighbour.ElementOnBody);

            魔物基类 wet = Spawn("水史莱姆", 8);
            // 火 on a 水史莱姆 gives 100 × 1.5 = 150, with no attacker passed.
            Assert.Equal(150f, 伤害计算器.Instance.HurtAkuma(100, Element.火, 1, null, wet, "usual").Item1);
            // Ice with frozen, or fire with burning, react once.
            魔物基类 icy = Spawn("丘丘人", 7);
            icy.ElementOnBody.AddRange(new[] { Element.冰, Element.冻结 });
            // 冰 together with 冻结 doubles the fire once: 200, not 100 × 2 × 2 = 400.
            Assert.Equal(200f, 伤害计算器.Instance.HurtAkuma(100, Element.火, 1, null, icy, "usual").Item1);
            魔物基类 burning = Spawn("丘丘人", 7);
            burning.ElementOnBody.AddRange(new[] { Element.火, Element.燃烧 });
            // In the same way, 火 together with 燃烧 doubles 水 only once, to 200.
            Assert.Equal(200f, 伤害计算器.Instance.HurtAkuma(100, Element.水, 1, null, burning, "usual").Item1);
            // The reaction's name shows among the 血条 texts.
            Assert.Contains("蒸发", game.Run("show 血条"));
        }

        // Rule: each reaction's result on a character (applied with AddElement, as fields and enemies do).
        [Fact]
        public void ReactionsOnACharacter()
        {
            using var game = Fight(10);
            Player.PrimogemNum = 1000;
            UI.noCDMode = true;
            // Places a new 安柏 on the middle row at that column and adds the two elements in order;
            // noCDMode and 1000 primogems allow all four placements.
            角色基类 Hit(int column, Element first, Element second)
            {
                角色基类 character = Place(game, 1, "安柏", column);
                character.AddElement(first);
                character.AddElement(second);
                return character;
            }
            角色基类 frozen = Hit(2, Element.水, Element.冰);
            Assert.True(frozen.isFrozen && frozen.ElementOnBody.SequenceEqual(new[] { Element.冻结 }));
            角色基类 charged = Hit(4, Element.雷, Element.水);
            game.Run("wait 3.2");
            // 45 is a tenth of the 450 that the same reaction deals to an enemy in
            // ReactionsOnAnEnemy, taken from 安柏's 300.
            Assert.Equal(300 - 45, charged.Hp);
            角色基类 overloaded = Hit(6, Element.火, Element.雷);
            game.Run("wait 0.2");
            Assert.Empty(overloaded.ElementOnBody);
            // 20 is a tenth of the 200 that an overload deals to an enemy.
            Assert.Equal(300 - 20, overloaded.Hp);
            角色基类 melted = Hit(8, Element.冰, Element.火);
            // 冰 followed by 火 melts, leaving no element on the character.
            Assert.Empty(melted.ElementOnBody);
            Assert.Contains("融化", game.Run("show 血条"));
        }

        // Rule: shields absorb before HP (a character's shields, last added first).
        [Fact]
        public void ShieldsAbsorbBeforeHp()
        {
            using var game = Fight(11);
            Singleton<Buff管理器>.Instance.buffList.Add("新手保护期");
            角色基类 amber = Place(game, 1, "安柏", 3);
            // With 新手保护期 in the buff list, a newly placed character gets a 90-point shield.
            Assert.Equal(90, amber.shields["新手保护期"]);
            amber.Hurt(60);
            // 60 against a 90 shield: the shield takes all of it and keeps 30, and Hp stays at
            // 300.
            Assert.Equal((300f, 30f), (amber.Hp, amber.shields["新手保护期"]));
            amber.Hurt(60);
            // The second 60 uses the last 30 of shield and 30 of Hp, so 300 − 30 = 270, and the
            // empty shield is removed.
            Assert.Equal(270, amber.Hp);
            Assert.Empty(amber.shields);
        }

        // Rule: the battle track changes by wave within the level's list; the buff list lives for a run.
        [Fact]
        public void BattleMusicByWaveAndBuffsForARun()
        {
            using var game = Fight(12);
            Assert.Equal("光辉的涨落1", Singleton<AudioManager>.Instance.bgmAudioSource.clip.name);
            Level.currWave = 5;
            魔物刷新管理器.Instance.PlayBGMbyWave();
            Assert.Equal("光辉的涨落4", Singleton<AudioManager>.Instance.bgmAudioSource.clip.name);

            Singleton<Buff管理器>.Instance.buffList.Add("激情互秒");
            // RePlayButton keeps the run's buff list, while ReturnToStartButton empties it; both
            // are called on UI directly.
            UI.RePlayButton();
            game.Run("wait 3");
            Assert.Contains("激情互秒", Singleton<Buff管理器>.Instance.buffList);
            UI.ReturnToStartButton();
            game.Run("wait 1");
            Assert.Empty(Singleton<Buff管理器>.Instance.buffList);
        }

        // An arrow on a shield is reckoned against the shield's owner (here one with full defence).
        [Fact]
        public void AShieldHitUsesItsOwnersDefence()
        {
            using var game = Fight(4);
            Place(game, 1, "安柏", 3);
            魔物基类 goblin = Spawn("木盾丘丘人", 3);
            // With full defence on the owner, arrow hits on its shield deal nothing, so the shield
            // stays at MaxHp.
            goblin.DefBonus = 1;
            game.Run("wait 3");
            Assert.Equal(goblin.Shield.MaxHp, goblin.Shield.Hp);
        }

        // Fire hits on a burning wooden shield start no second burn.
        [Fact]
        public void FireOnAWoodenShieldBurnsItOnce()
        {
            using var game = Fight(13);
            魔物基类 goblin = Spawn("木盾丘丘人", 7);
            // Three fire hits at once; 0.55 seconds later the shield has lost exactly half the
            // goblin's maxHp, one burn's worth rather than three.
            for (int i = 0; i < 3; i++)
                goblin.OnHurtShield(0, Element.火);
            game.Run("wait 0.55");
            Assert.Equal(goblin.Shield.MaxHp - goblin.maxHp / 2, goblin.Shield.Hp);

            魔物基类 brute = Spawn("木盾丘丘暴徒", 8);
            // The brute's shield already carries 火 before the hits, and it gets a longer wait.
            brute.Shield.ElementOnBody.Add(Element.火);
            for (int i = 0; i < 3; i++)
                brute.OnHurtShield(0, Element.火);
            game.Run("wait 0.85");
            Assert.Equal(brute.Shield.MaxHp - brute.maxHp / 2, brute.Shield.Hp);
        }

        // A charge hit that comes after the charge ended takes no defence away.
        [Fact]
        public void AChargersDefenceComesBackWhenItsChargeEnds()
        {
            using var game = Fight(14);
            冲锋丘丘人 charger = (冲锋丘丘人)Spawn("冲锋丘丘人", 8);
            float defence = charger.DefBonus;
            // After 0.2 seconds the charge is on and has added 0.5 defence.
            game.Run("wait 0.2");
            Assert.Equal(defence + 0.5f, charger.DefBonus);
            // Two calls in a row, and defence ends at its starting value, not 0.5 below it.
            charger.SpAttack();
            charger.SpAttack();
            Assert.Equal(defence, charger.DefBonus);
        }

        // A bow's charge sound plays once at normal speed.
        [Fact]
        public void ABowChargePlaysItsSoundOnce()
        {
            using var game = Fight(15, bag => bag.currCharacter.Add("迪奥娜"), "Card16/迪奥娜");
            // With the clip one second long, a second play during the charge would show up as a
            // second AudioSource named after the clip.
            Conf.冰元素箭蓄力.length = 1;
            Place(game, 0, "迪奥娜", 3);
            Assert.Single(Singleton<AudioManager>.Instance.gameObject.GetComponentsInChildren<AudioSource>(), a => a.name == Conf.冰元素箭蓄力.name);
        }

        // The traveller's wind skill takes up the element of the first burning monster it hits.
        [Fact]
        public void WindSkillTakesUpTheElementItHits()
        {
            using var game = Fight(16);
            魔物基类 burning = Spawn("丘丘人", 8);
            burning.ElementOnBody.Add(Element.火);
            风主E特效 wind = ObjectPoolManager.Instance.GetObject(Conf.风主E特效.name, Conf.风主E特效).GetComponent<风主E特效>();
            // Starts one unit left of the burning monster and is aimed at the monster's own
            // position.
            Vector3 from = burning.transform.position - new Vector3(1, 0);
            wind.Init(50, from, 300, 2, false, from + Vector3.right, Traveller, null);
            game.Run("wait 0.3");
            // The effect's sprite changes to its 火 sprite after it hits the burning monster.
            Assert.Same(wind.火, wind.GetComponent<SpriteRenderer>().sprite);
        }

        // A buff applied again runs from its new time on one countdown.
        [Fact]
        public void ABuffAppliedAgainLastsItsNewTime()
        {
            using var game = Fight(17);
            角色基类 paimon = Place(game, 0, "派蒙", 1);
            paimon.ApplyBuff("test", 1);
            game.Run("wait 0.5");
            // Reapplied at 0.5 s for 1 s, the buff now ends at 1.5 s, so it is still on at 1.3 s
            // and gone by 1.6 s; without the refresh it would end at 1.0 s.
            paimon.ApplyBuff("test", 1);
            game.Run("wait 0.8");
            Assert.True(paimon.buffs.ContainsKey("test"));
            game.Run("wait 0.3");
            Assert.False(paimon.buffs.ContainsKey("test"));
        }

        // 战意汹涌 gives its bonus to a character placed at full health and takes it back on the first hurt.
        [Fact]
        public void FullHealthBonusComesWithPlacing()
        {
            using var game = Fight(18);
            Singleton<Buff管理器>.Instance.buffList.Add("战意汹涌");
            角色基类 amber = Place(game, 1, "安柏", 3);
            // 1.3 within three decimals, 30% over the base of 1.
            Assert.Equal(1.3f, amber.atkBonus, 3);
            amber.Hurt(60);
            // Any hurt, here 60, takes the bonus away.
            Assert.Equal(1f, amber.atkBonus, 3);
        }

        // With 迟滞之水, 迪卢克·殷红终夜's third attack is its first skill stage.
        [Fact]
        public void SlowWaterPutsDilucsSkillOnEveryThirdAttack()
        {
            // Adds both 迪卢克 characters to the bag's characters so their cards can be picked.
            using var game = Fight(19, bag => bag.currCharacter.AddRange(new[] { "迪卢克", "迪卢克·殷红终夜" }), "Card12/迪卢克", "Card13/迪卢克·殷红终夜");
            Singleton<Buff管理器>.Instance.buffList.Add("迟滞之水");
            Player.PrimogemNum = 500;
            game.Run("wait 0.1");
            Place(game, 0, "迪卢克", 3);
            // Both go on column 3, and Place returns the last character on that cell.
            Place(game, 1, "迪卢克·殷红终夜", 3);
            魔物基类 goblin = Spawn("丘丘人", -0.8f);
            // Very high Hp keeps the target alive through 4.7 seconds of attacks.
            goblin.maxHp = goblin.Hp = 100000;
            game.Run("wait 4.7");
            // The pooled 迪卢克spE1特效 appears under the ObjectPoolManager once that skill stage has
            // fired.
            Assert.NotNull(ObjectPoolManager.Instance.transform.Find("迪卢克spE1特效"));
        }
    }
}
