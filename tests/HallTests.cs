/*
 * Drives the hall, map, gallery, instruction, option and shop windows through TestGame.Run script
 * commands (click, slider, toggle, wait). Each test checks what the windows show and the state
 * reached through Bag, Player and Game. Every test builds its own TestGame in a using block and
 * sets Bag state before the clicks that open windows, so the windows read that state when they are
 * built. The helpers at the top look up windows through UIModule.Ins and read save.json from the
 * game's SaveDir, so a test can check what a change wrote. The last test starts a second TestGame
 * on the first one's SaveDir and compares a JSON snapshot of every saved field.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UIFrameWork;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Tests.Managers;

namespace Tests
{
    /// <summary>The info assets, BagManager and saving, the hall's windows.</summary>
    public class HallTests
    {
        /// <summary>
        /// Gives null for a window that was never created, which is how the shop tests see an open
        /// that was refused.
        /// </summary>
        static T Window<T>() where T : WindowBase => UIModule.Ins.GetWindow<T>();

        /// <summary>
        /// Checks for null first, so a window never opened counts as not visible instead of
        /// throwing.
        /// </summary>
        static bool Visible<T>() where T : WindowBase => Window<T>() != null && Window<T>().Visible;

        /// <summary>
        /// Throws if nothing was saved yet, so a test expecting no save checks File.Exists instead.
        /// </summary>
        static string SaveFile(TestGame game) => File.ReadAllText(Path.Combine(game.SaveDir, "save.json"));

        /// <summary>
        /// Keeps only level children whose GameObject is active, so levels the map hides are not
        /// counted.
        /// </summary>
        static Transform[] ShownLevels() =>
            Window<MapWindow>().dataCompt.LevelsTransform.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray();

        [Fact]
        public void InfoAssetsLoadIntoGameManagerWithIdsIndexingTheLists()
        {
            using var game = new TestGame();
            game.Run("click HallWindow/EnterButton");
            Transform levels = Window<MapWindow>().dataCompt.LevelsTransform;
            // Levels with Id below 1000 use their Id as the child index of the map entry with the
            // same name; Id 1000 must exist but sits outside that mapping.
            Assert.All(Game.LevelInfo.LevelInfoList.Where(l => l.Id < 1000), l => Assert.Equal(l.Name, levels.GetChild(l.Id).name));
            Assert.Contains(Game.LevelInfo.LevelInfoList, l => l.Id == 1000);
            // Character and monster Ids likewise index the CharCard and Akuma arrays in GameConf
            // by name.
            Assert.All(Game.CharInfo.CharInfoList, c => Assert.Equal(c.Name, Game.GameConf.CharCard[c.Id].name));
            Assert.All(Game.AkumaInfo.AkumaInfoList, a => Assert.Equal(a.Name, Game.GameConf.Akuma[a.Id].name));
            // Each character and monster name, with '·' replaced by '_', must name a type in the
            // game's assembly; for example, "A·B" is looked up as type A_B.
            Assert.All(Game.CharInfo.CharInfoList.Select(c => c.Name).Concat(Game.AkumaInfo.AkumaInfoList.Select(a => a.Name)),
                n => Assert.NotNull(typeof(GameManager).Assembly.GetType(n.Replace('·', '_'))));
            // Subset fails if any shop entry has a tpye outside the four listed values.
            Assert.Subset(Game.ShopInfo.ShopInfoList.Select(s => s.tpye).ToHashSet(), new[] { "角色", "武器", "命星", "道具" }.ToHashSet());
        }

        [Fact]
        public void NewGameOwnsWhatTheFirstLevelNeeds()
        {
            using var game = new TestGame();
            // A fresh game starts with two characters and a traveller element and weapon, but no
            // cleared level.
            Assert.Equal(new[] { "派蒙", "安柏" }, Bag.currCharacter);
            Assert.Equal(("风", "银剑"), (Player.TravllerElement, Player.TravllerWeapon));
            Assert.Empty(Bag.currLevel);
        }

        [Fact]
        public void HallButtonsOpenTheirWindows()
        {
            using var game = new TestGame();
            Bag.AddAkumaCard("丘丘人");
            // With no level cleared the shop button creates no window; after 1-12 is added below,
            // the same click opens it.
            game.Run("click HallWindow/ShopButton");
            Assert.Null(Window<ShopWindow>());
            game.Run("click HallWindow/WeaponButton");
            // Each gallery button opens the gallery on its own category, showing the first owned
            // entry: the starting weapon, the monster card just added, then the first character.
            Assert.Equal("银剑", Window<GalleryWindow>().dataCompt.NameText.text);
            game.Run("click HallWindow/BestiaryButton");
            Assert.Equal("丘丘人", Window<GalleryWindow>().dataCompt.NameText.text);
            game.Run("click HallWindow/CharacterGalleryButton");
            Assert.Equal("派蒙", Window<GalleryWindow>().dataCompt.NameText.text);
            Bag.AddLevel("1-12");
            // All four windows are visible after one run, so opening one of these does not close
            // the others.
            game.Run("click HallWindow/InstructionButton", "click HallWindow/OptionButton", "click HallWindow/ShopButton", "click HallWindow/EnterButton");
            Assert.True(Visible<InstructionWindow>() && Visible<OptionWindow>() && Visible<ShopWindow>() && Visible<MapWindow>());
            game.Run("click HallWindow/ExitGameButton");
            Assert.True(EngineDriver.QuitRequested);
        }

        [Fact]
        public void MapSetsDifficultyPansAndStartsTheChosenLevel()
        {
            using var game = new TestGame();
            Bag.AddLevel("1-1");
            // The 0.6 second wait lets the camera pan settle; with 1-1 cleared it centres on child
            // 1, the entry clicked as 1-2 further down.
            game.Run("click HallWindow/EnterButton", "wait 0.6");
            Transform levels = Window<MapWindow>().dataCompt.LevelsTransform;
            Assert.Equal(Camera.main.transform.position.x, levels.GetChild(1).position.x, 3);
            Bag.AddLevel("1-2");
            game.Run("click MapWindow/MoveToNextLevelButton", "wait 0.4", "slider MapWindow/ModeSliderSlider 4");
            Assert.True(Player.challengeMode);
            // Slider value 4 set challengeMode; dropping to 1 clears it, shows 简单 and writes
            // difficulty 1.0 to save.json at once. The earlier MoveToNextLevel click has by now
            // panned to child 2.
            game.Run("slider MapWindow/ModeSliderSlider 1");
            Assert.Equal(Camera.main.transform.position.x, levels.GetChild(2).position.x, 3);
            Assert.Equal(("简单", false), (Window<MapWindow>().dataCompt.DIfficultyNumText.text, Player.challengeMode));
            Assert.Contains("\"difficulty\": 1.0", SaveFile(game));

            // Clicking the 1-2 entry sets CurrLVID to its child index 1, hides both windows and
            // starts the loading fade.
            game.Run("click LevelsTransform/1-2", "wait 0.05");
            Assert.Equal(1, Game.CurrLVID);
            Assert.False(Visible<MapWindow>() || Visible<HallWindow>());
            // The first Image under Canvas is read as the loading overlay: partway faded after
            // 0.05 s and more opaque on the next wait. The scene named 关卡 is active only after the
            // last, longer wait.
            Image loading = GameObject.Find("Canvas").GetComponentInChildren<Image>();
            float alpha = loading.color.a;
            Assert.InRange(alpha, 0.05f, 0.95f);
            game.Run("wait 0.05");
            Assert.True(loading.color.a > alpha);
            game.Run("wait 1");
            Assert.Equal("关卡", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void MapShowsLevelsUpToProgressAndHardModeCountsOnlyHardClears()
        {
            using var game = new TestGame();
            Bag.AddLevel("1-1");
            Bag.AddLevel("1-2");
            game.Run("click HallWindow/EnterButton");
            MapWindowDataComponent map = Window<MapWindow>().dataCompt;
            // With 1-1 and 1-2 cleared, three entries show: the two cleared ones in their normal
            // colour and the next one grey.
            Assert.Equal(3, ShownLevels().Length);
            Assert.Equal(Color.gray, ShownLevels()[2].GetComponent<Image>().color);
            // Hard mode and the first endless entry are hidden here and shown once 1-1 to 1-20 and
            // 1-1* are cleared.
            Assert.False(map.HardModeButton.gameObject.activeSelf || map.Endless1Button.gameObject.activeSelf);

            for (int i = 1; i <= 20; i++)
                Bag.AddLevel("1-" + i);
            Bag.AddLevel("1-1*");
            // Closing and reopening the map makes it show the new progress.
            game.Run("click MapWindow/CloseButton", "click HallWindow/EnterButton");
            Assert.Equal(20, ShownLevels().Length);
            Assert.All(ShownLevels(), t => Assert.Equal(Color.white, t.GetComponent<Image>().color));
            Assert.True(map.HardModeButton.gameObject.activeSelf && map.Endless1Button.gameObject.activeSelf);

            // Hard mode counts only clears marked with '*': with just 1-1*, it shows that level
            // plus a grey next one, drawn with the hard-mode anchor sprite.
            game.Run("click MapWindow/HardModeButton");
            Assert.True(Player.challengeMode);
            Assert.Equal(2, ShownLevels().Length);
            Assert.Equal(Color.gray, ShownLevels()[1].GetComponent<Image>().color);
            Assert.Equal("传送锚点_绝境模式", ShownLevels()[0].GetComponent<Image>().sprite.name);
        }

        [Fact]
        public void GalleryAndInstructionListWhatIsOwned()
        {
            using var game = new TestGame();
            Bag.AddTutorial("队伍配置");
            Bag.AddTutorial("元素");
            // Item index 1 is zero-based, so it selects the second owned character, 安柏, after 派蒙.
            game.Run("click HallWindow/CharacterGalleryButton", "click GalleryWindow/ListScrollRect/ItemGameObject[1]");
            GalleryWindowDataComponent gallery = Window<GalleryWindow>().dataCompt;
            // Only owned characters get active list rows, two in a new game.
            Assert.Equal(2, gallery.ListScrollRect.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
            Assert.Equal(("安柏", "冷却时间：7秒", "消耗原石：100"), (gallery.NameText.text, gallery.CDText.text, gallery.PrimogemText.text));
            // The details card shares its sprite with the 图片 child of CharCard[3], the Id that 安柏
            // maps to.
            Assert.Same(Game.GameConf.CharCard[3].transform.Find("图片").GetComponent<Image>().sprite,
                gallery.CardImage.GetComponentInChildren<GalleryItem>().charaImg.sprite);
            game.Run("click GalleryWindow/CloseButton", "click HallWindow/InstructionButton", "click InstructionWindow/ListScrollRect/ItemGameObject[1]");
            Assert.False(Visible<GalleryWindow>());
            InstructionWindowDataComponent instruction = Window<InstructionWindow>().dataCompt;
            // Index 1 in the instruction list is the second tutorial added, 元素, and its image
            // sprite carries the tutorial's name.
            Assert.Equal(("元素", "教程：元素。"), (instruction.NameText.text, instruction.IntroductionText.text));
            Assert.Equal("元素", instruction.InfoImageImage.sprite.name);
            game.Run("click InstructionWindow/CloseButton");
            Assert.False(Visible<InstructionWindow>());
        }

        // With the first entry not owned, the details show the first entry listed.
        [Fact]
        public void GalleryDetailsStartAtTheFirstOwnedEntry()
        {
            using var game = new TestGame();
            Bag.currCharacter.Remove("派蒙");
            game.Run("click HallWindow/CharacterGalleryButton");
            Assert.Equal("安柏", Window<GalleryWindow>().dataCompt.NameText.text);
        }

        [Fact]
        public void BuyingTakesMoraAndUnlocksByTypeAndSaves()
        {
            using var game = new TestGame();
            Bag.AddLevel("1-12");
            // The first item costs 3000, and items [3] and [8] together cost the remaining 3000,
            // which takes the count down to 0.
            Bag.MoraNum.Value = 6000;
            // The shop opens on its first item, and buying it adds the character 迪卢克 and shows a
            // RewardWindow for it.
            game.Run("click HallWindow/ShopButton", "click ShopWindow/BuyBuyButton");
            ShopWindowDataComponent shop = Window<ShopWindow>().dataCompt;
            Assert.Equal("3000", shop.MoraText.text);
            Assert.Contains("迪卢克", Bag.currCharacter);
            RewardWindowDataComponent reward = Window<RewardWindow>().dataCompt;
            Assert.Equal(("迪卢克", "获得角色：迪卢克"), (reward.NameTextMeshProUGUI.text, reward.IntroductionTextMeshProUGUI.text));

            // Each purchase goes where its type belongs: item [3] goes into currWeapon and item
            // [8] into currConstellation with count 1. currGoods lists every purchase by item name
            // in the order bought.
            game.Run("click RewardWindow/CloseButton", "click ShopWindow/ListScrollRect/ItemGameObject[3]", "click ShopWindow/BuyBuyButton",
                "click ShopWindow/ListScrollRect/ItemGameObject[8]", "click ShopWindow/BuyBuyButton");
            Assert.Equal(new[] { "迪卢克卡片", "黎明神剑", "四方之风的记忆" }, Bag.currGoods);
            Assert.Contains("黎明神剑", Bag.currWeapon);
            Assert.Equal(1, Bag.currConstellation["四方之风的记忆"]);
            // Once the selected item is bought its button reads 已购买, and save.json already holds
            // MoraNum 0.
            Assert.Equal(("0", "已购买"), (shop.MoraText.text, shop.BuyBuyButton.GetComponentInChildren<Text>().text));
            Assert.Contains("\"MoraNum\": 0", SaveFile(game));
        }

        [Fact]
        public void PurchaseIsRefusedWhenOwnedOrTooDear()
        {
            using var game = new TestGame();
            Bag.AddLevel("1-12");
            // Owning 迪卢克卡片 already marks the first item as bought, so its buy button is disabled.
            Bag.AddGood("迪卢克卡片");
            Bag.MoraNum.Value = 3500;
            game.Run("click HallWindow/ShopButton", "click ShopWindow/BuyBuyButton");
            Assert.False(Window<ShopWindow>().dataCompt.BuyBuyButton.enable);
            game.Run("click ShopWindow/ListScrollRect/ItemGameObject[2]", "click ShopWindow/BuyBuyButton");
            Assert.False(Window<ShopWindow>().dataCompt.BuyBuyButton.enable);
            game.Run("click ShopWindow/ListScrollRect/ItemGameObject[1]");
            Assert.True(Window<ShopWindow>().dataCompt.BuyBuyButton.enable);
            // Mora drops after the button was enabled, and the click is then refused: goods,
            // characters and mora stay the same and no save file is written.
            Bag.MoraNum.Value = 1000;
            game.Run("click ShopWindow/BuyBuyButton");
            Assert.Equal(new[] { "迪卢克卡片" }, Bag.currGoods);
            Assert.Equal(new[] { "派蒙", "安柏" }, Bag.currCharacter);
            Assert.Equal(1000, Bag.MoraNum.Value);
            Assert.False(File.Exists(Path.Combine(game.SaveDir, "save.json")));
        }

        [Fact]
        public void OptionsApplyAndSaveEachChange()
        {
            using var game = new TestGame();
            // Each control applies as soon as it changes: effect volume, difficulty step 4 with
            // challengeMode set, the HP bar hidden, and windowed mode stored as WindowedMode 1 in
            // PlayerPrefs.
            game.Run("click HallWindow/OptionButton", "slider OptionWindow/EFSliderSlider 0.5", "slider OptionWindow/ModeSliderSlider 4",
                "toggle OptionWindow/IsShowHpBarToggle off", "toggle OptionWindow/IsWindowToggle on");
            OptionWindowDataComponent option = Window<OptionWindow>().dataCompt;
            Assert.Equal(0.5f, Singleton<AudioManager>.Instance.effectAudioSource.volume);
            Assert.Equal(("0.5", "绝境"), (option.SoundEfNumText.text, option.DIfficultyNumText.text));
            Assert.Equal((4f, true, false), (Player.difficulty, Player.challengeMode, Player.showHealthBar));
            Assert.Equal((1, false), (PlayerPrefs.GetInt("WindowedMode", 0), Screen.fullScreen));
            // The save is written on the change itself, before the window is closed.
            Assert.Contains("\"showHealthBar\": false", SaveFile(game));
            game.Run("click OptionWindow/CloseButton");
            Assert.False(Visible<OptionWindow>());
            // Reopened, the slider stands on the stored difficulty's step.
            game.Run("click HallWindow/OptionButton", "slider OptionWindow/ModeSliderSlider 3", "click OptionWindow/CloseButton", "click HallWindow/OptionButton");
            // The component fetched before closing is read again here, so this check relies on the
            // reopened window reusing it.
            Assert.Equal((3f, "困难"), (option.ModeSliderSlider.value, option.DIfficultyNumText.text));
        }

        [Fact]
        public void OpenHallWindowOpensInstructionAndGalleryButNotShop()
        {
            using var game = new TestGame();
            Bag.AddLevel("1-12");
            // Even with 1-12 cleared, OpenHallWindow's shop button creates no ShopWindow, unlike
            // the hall's own shop button.
            game.Run("click OpenHallWindow/OpenShopWindow", "click OpenHallWindow/OpenInstructionWindow", "click OpenHallWindow/OpenGalleryWindow");
            Assert.Null(Window<ShopWindow>());
            Assert.True(Visible<InstructionWindow>());
            Assert.Equal("派蒙", Window<GalleryWindow>().dataCompt.NameText.text);
        }

        // Save and load keep every saved field.
        [Fact]
        public void RestartKeepsProgressMoraAndEverySavedSetting()
        {
            using var first = new TestGame();
            // Each saved Bag list and the mora count get a value a new game lacks, so a field lost
            // on save or load changes the snapshot.
            Bag.AddLevel("1-12");
            Bag.AddLevel("1-5*");
            Bag.AddCharCard("琴");
            Bag.AddAkumaCard("丘丘人");
            Bag.AddWeapon("笛剑");
            Bag.currTravller.Add("岩");
            Bag.AddGood("笛剑");
            Bag.AddTutorial("元素");
            Bag.AddConstellation("四方之风的记忆");
            Bag.MoraNum.Value = 1500;
            // Volumes and player flags are set directly, while BGM volume and difficulty go
            // through OptionWindow, so both paths must reach the save.
            AudioManager audio = Singleton<AudioManager>.Instance;
            (audio.effectAudioSource.volume, audio.VoiceAudioSource.volume) = (0.3f, 0.4f);
            (Player.showHurtNum, Player.showHealthBar) = (false, false);
            (Player.TravllerElement, Player.TravllerWeapon) = ("岩", "笛剑");
            first.Run("click HallWindow/OptionButton", "slider OptionWindow/BGMSliderSlider 0.2", "slider OptionWindow/ModeSliderSlider 4");
            // Taken while only the first game exists, so the comparison is against the values it
            // wrote.
            string saved = Snapshot();

            // Passing first.SaveDir makes the second game load what the first saved.
            using var second = new TestGame(first.SaveDir);
            Assert.Equal(saved, Snapshot());
            second.Run("click HallWindow/OptionButton");
            Assert.Equal(("0.2", "绝境"), (Window<OptionWindow>().dataCompt.MusicNumText.text, Window<OptionWindow>().dataCompt.DIfficultyNumText.text));
            second.Run("click OptionWindow/CloseButton", "click HallWindow/ShopButton");
            Assert.Equal("1500", Window<ShopWindow>().dataCompt.MoraText.text);
            second.Run("click ShopWindow/CloseButton", "click HallWindow/EnterButton");
            // Thirteen entries show: 1-1 to 1-12 cleared plus the next one, the same rule as three
            // entries for two clears.
            Assert.Equal(13, ShownLevels().Length);
        }

        /// <summary>
        /// Serializes every saved field into one JSON string in a fixed order, so two games compare
        /// with a single string equality.
        /// </summary>
        static string Snapshot()
        {
            AudioManager audio = Singleton<AudioManager>.Instance;
            return JsonConvert.SerializeObject(new object[]
            {
                Bag.currLevel, Bag.currCharacter, Bag.currAkuma, Bag.currWeapon, Bag.currTravller, Bag.currGoods, Bag.currTutorial,
                Bag.currConstellation, Bag.MoraNum.Value, audio.bgmAudioSource.volume, audio.effectAudioSource.volume,
                audio.VoiceAudioSource.volume, Player.difficulty, Player.challengeMode, Player.showHurtNum, Player.showHealthBar,
                Player.TravllerElement, Player.TravllerWeapon,
            });
        }
    }
}
