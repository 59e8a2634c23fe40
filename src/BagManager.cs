/*
 * Keeps the player's unlocked content as string lists, plus a constellation-level map and a Mora
 * count, and writes them together with the audio and player settings to one JSON file. Awake on
 * the instance that Instance refers to reads that file or seeds a new game. It then pushes the
 * settings into PlayerManager and the scene's AudioManager, and re-applies volumes after every
 * scene load. saveData is shared state: ApplySettings and ApplyVolumes read it and SaveByJson
 * replaces it, so later scene loads get the volumes that were last saved. The Add methods ignore
 * duplicates.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using QFramework;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 背包：玩家拥有的关卡进度、角色、魔物图鉴、武器、商品、命之座、教程与摩拉，
/// 连同设置一起存为 persistentDataPath 下的 JSON 存档，启动时读取
/// </summary>
public class BagManager : Singleton<BagManager>
{
    //已通关的关卡（绝境模式通关带*）
    public List<string> currLevel = new List<string>();
    public List<string> currCharacter = new List<string>();
    public List<string> currAkuma = new List<string>();
    public List<string> currWeapon = new List<string>();
    //旅行者拥有的元素
    public List<string> currTravller = new List<string>();
    public List<string> currGoods = new List<string>();
    public List<string> currTutorial = new List<string>();
    //命之座：名称 -> 层数
    public Dictionary<string, int> currConstellation = new Dictionary<string, int>();
    /// <summary>
    /// Load restores the saved count by assigning Value, so anything bound to this property sees
    /// the loaded amount.
    /// </summary>
    public BindableProperty<int> MoraNum = new BindableProperty<int>();

    /// <summary>
    /// AddConstellation and AddAll both use this as the cap.
    /// </summary>
    private const int MaxConstellation = 6;
    /// <summary>
    /// AddAll gives the traveller every element listed here.
    /// </summary>
    private static readonly string[] TravllerElements = { "风", "岩", "雷", "草", "水", "火", "冰" };
    //读档得到或最近一次存档的内容，新游戏为 null
    private SaveData saveData;

    /// <summary>
    /// Load and SaveByJson both use this single path.
    /// </summary>
    private static string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, "save.json"); }
    }

    /// <summary>
    /// 存档内容
    /// </summary>
    private class SaveData
    {
        public List<string> currLevel;
        public List<string> currCharacter;
        public List<string> currAkuma;
        public List<string> currWeapon;
        public List<string> currTravller;
        public List<string> currGoods;
        public List<string> currTutorial;
        public Dictionary<string, int> currConstellation;
        public int MoraNum;
        public float bgmVolume;
        public float effectVolume;
        public float voiceVolume;
        public float difficulty;
        public bool challengeMode;
        public bool showHurtNum;
        public bool showHealthBar;
        public string TravllerElement;
        public string TravllerWeapon;
    }

    protected override void Awake()
    {
        base.Awake();
        // Only the instance that Instance refers to goes on, so the file is read and the
        // sceneLoaded handler is added just once.
        if (Instance != this)
        {
            return;
        }
        // Load must run before ApplySettings, which reads the lists and the saveData that Load
        // fills.
        Load();
        ApplySettings();
        // The handler calls through Instance and runs after every later scene load, so each new
        // scene's AudioManager gets the saved volumes.
        SceneManager.sceneLoaded += (scene, mode) => Instance.ApplyVolumes();
    }

    private void Load()
    {
        if (!File.Exists(SavePath))
        {
            // 新游戏：拥有第一关所需的角色，以及旅行者的元素和武器
            currCharacter.Add("派蒙");
            currCharacter.Add("安柏");
            currTravller.Add("风");
            currWeapon.Add("银剑");
            return;
        }
        // Each bag list is replaced by the deserialized one, so a field missing from the file
        // leaves that member null.
        saveData = JsonConvert.DeserializeObject<SaveData>(File.ReadAllText(SavePath));
        currLevel = saveData.currLevel;
        currCharacter = saveData.currCharacter;
        currAkuma = saveData.currAkuma;
        currWeapon = saveData.currWeapon;
        currTravller = saveData.currTravller;
        currGoods = saveData.currGoods;
        currTutorial = saveData.currTutorial;
        currConstellation = saveData.currConstellation;
        MoraNum.Value = saveData.MoraNum;
    }

    // 把存档中的设置交给 PlayerManager 与 AudioManager
    private void ApplySettings()
    {
        PlayerManager player = Singleton<PlayerManager>.Instance;
        // On a new game the traveller takes the first owned element and weapon, which Load seeded
        // as 风 and 银剑, and the volumes are left unchanged.
        if (saveData == null)
        {
            player.TravllerElement = currTravller[0];
            player.TravllerWeapon = currWeapon[0];
            return;
        }
        player.difficulty = saveData.difficulty;
        player.challengeMode = saveData.challengeMode;
        player.showHurtNum = saveData.showHurtNum;
        player.showHealthBar = saveData.showHealthBar;
        player.TravllerElement = saveData.TravllerElement;
        player.TravllerWeapon = saveData.TravllerWeapon;
        ApplyVolumes();
    }

    // 每个场景有自己的 AudioManager，载入场景后重新设置音量
    private void ApplyVolumes()
    {
        // The AudioManager is looked up in the scene because each scene has its own. Nothing
        // happens before any save has been loaded or written, or when the scene has no
        // AudioManager.
        AudioManager audio = FindObjectOfType<AudioManager>();
        if (saveData == null || audio == null)
        {
            return;
        }
        audio.bgmAudioSource.volume = saveData.bgmVolume;
        audio.effectAudioSource.volume = saveData.effectVolume;
        audio.VoiceAudioSource.volume = saveData.voiceVolume;
    }

    public void SaveByJson()
    {
        PlayerManager player = Singleton<PlayerManager>.Instance;
        AudioManager audio = Singleton<AudioManager>.Instance;
        // The new SaveData holds the bag's own list and dictionary objects, and it is also what
        // ApplyVolumes uses on the next scene load.
        saveData = new SaveData
        {
            currLevel = currLevel,
            currCharacter = currCharacter,
            currAkuma = currAkuma,
            currWeapon = currWeapon,
            currTravller = currTravller,
            currGoods = currGoods,
            currTutorial = currTutorial,
            currConstellation = currConstellation,
            MoraNum = MoraNum.Value,
            bgmVolume = audio.bgmAudioSource.volume,
            effectVolume = audio.effectAudioSource.volume,
            voiceVolume = audio.VoiceAudioSource.volume,
            difficulty = player.difficulty,
            challengeMode = player.challengeMode,
            showHurtNum = player.showHurtNum,
            showHealthBar = player.showHealthBar,
            TravllerElement = player.TravllerElement,
            TravllerWeapon = player.TravllerWeapon,
        };
        // Creates the folder if needed, then overwrites the whole file on every save.
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(SavePath, JsonConvert.SerializeObject(saveData, Formatting.Indented));
    }

    // 不重复地加入列表
    private static void Add(List<string> list, string name)
    {
        if (!list.Contains(name))
        {
            list.Add(name);
        }
    }

    public void AddLevel(string name)
    {
        Add(currLevel, name);
    }

    public void AddCharCard(string name)
    {
        Add(currCharacter, name);
    }

    public void AddAkumaCard(string name)
    {
        Add(currAkuma, name);
    }

    public void AddWeapon(string name)
    {
        Add(currWeapon, name);
    }

    public void AddGood(string name)
    {
        Add(currGoods, name);
    }

    public void AddTutorial(string name)
    {
        Add(currTutorial, name);
    }

    /// <summary>
    /// 命之座加一层，最多6层
    /// </summary>
    public void AddConstellation(string name)
    {
        // A missing name leaves layer at 0, so the first call stores 1; a name already at 6 stays
        // at 6.
        currConstellation.TryGetValue(name, out int layer);
        currConstellation[name] = System.Math.Min(layer + 1, MaxConstellation);
    }

    /// <summary>
    /// 解锁信息表中的全部内容（作弊键）
    /// </summary>
    public void AddAll()
    {
        GameManager game = Singleton<GameManager>.Instance;
        foreach (LevelInfoItem item in game.LevelInfo.LevelInfoList) AddLevel(item.Name);
        foreach (CharInfoItem item in game.CharInfo.CharInfoList) AddCharCard(item.Name);
        foreach (AkumaInfoItem item in game.AkumaInfo.AkumaInfoList) AddAkumaCard(item.Name);
        foreach (WeaponInfoItem item in game.WeaponInfo.WeaponInfoList) AddWeapon(item.Name);
        foreach (TutorialInfoItem item in game.TutorialInfo.TutorialInfoList) AddTutorial(item.Name);
        foreach (ShopInfoItem item in game.ShopInfo.ShopInfoList)
        {
            AddGood(item.Name);
            // Goods of type 命星 get all six layers at once instead of the one-per-call increase.
            if (item.tpye == "命星")
            {
                currConstellation[item.Name] = MaxConstellation;
            }
        }
        // Gives the traveller every element in TravllerElements, skipping any already owned.
        foreach (string element in TravllerElements) Add(currTravller, element);
    }
}
