using System;
using System.IO;
using System.Reflection;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The game started as the host starts it: engine and game statics reset, assets and scenes
    /// registered, the save in a fresh temp folder, scene 0 loaded; commands run through the host's
    /// interpreter and their output (with Debug.Log lines) collected.
    /// </summary>
    public sealed class TestGame : IDisposable
    {
        public readonly string SaveDir;
        public readonly StringWriter Output = new StringWriter();
        readonly Commands commands;

        /// <param name="saveDir">An earlier game's SaveDir to start again on its save (a restart), else a fresh folder.</param>
        public TestGame(string saveDir = null)
        {
            EngineDriver.Reset();
            ResetStatics();
            SaveDir = saveDir ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Boot.Setup(Boot.DataDir, SaveDir);
            commands = new Commands(Output);
            Boot.Start();
        }

        public void Dispose()
        {
            if (Directory.Exists(SaveDir))
                Directory.Delete(SaveDir, true);
        }

        /// <summary>Runs the lines as host commands; returns what they printed.</summary>
        public string Run(params string[] lines)
        {
            var before = Output.ToString().Length;
            foreach (string line in lines)
                commands.Run(line);
            return Output.ToString().Substring(before);
        }

        /// <summary>Enters the level of that Id as a map button does and waits for the camera.</summary>
        public void Enter(int id)
        {
            地图场景管理器.StartLV(id);
            Run("wait 3");
        }

        /// <summary>Enters the level of that Id, picks the team panel's cards (slot and name, e.g. "Card3/安柏"),
        /// confirms, waits for the camera and starts the fight.</summary>
        public void Fight(int id, params string[] cards)
        {
            Enter(id);
            foreach (string card in cards)
                Run("click Group/" + card);
            Run("click ConfirmButton", "wait 2", "click StartButton");
        }

        /// <summary>Game statics that outlive the engine's objects (Unity would start a new process).</summary>
        static void ResetStatics()
        {
            FGameMain.GameWatch._initialized = false;
            FGameMain.GameWatch.mMainManager = null;
            typeof(FGameMain.GameWatch).GetField("_pause", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
            FToolBox.EventMain.Dispose();
            typeof(GameEnter).GetField("_ins", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            var worlds = (System.Collections.IList)typeof(WorldManager).GetField("Worlds", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            worlds.Clear();
            typeof(UnityEngine.SceneManagement.SceneManager).GetField("sceneLoaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }

    /// <summary>The game's managers as the tests read them (used with <c>using static</c>).</summary>
    public static class Managers
    {
        public static LevelManager Level => Singleton<LevelManager>.Instance;
        public static PlayerManager Player => Singleton<PlayerManager>.Instance;
        public static BagManager Bag => Singleton<BagManager>.Instance;
        public static GameManager Game => Singleton<GameManager>.Instance;
        public static UIManager UI => UIManager.Instance;
        public static 旅行者 Traveller => GameObject.Find("荧").GetComponent<旅行者>();
    }
}
