using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>The engine player's start: assets and scenes registered, save folder set, scene 0 loaded.</summary>
    public static class Boot
    {
        /// <summary>data/ next to the program (copied there by the build).</summary>
        public static string DataDir => Path.Combine(AppContext.BaseDirectory, "data");

        /// <summary>Where the player's save lives (Application.persistentDataPath).</summary>
        public static string SaveDir =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "lane-defence");

        /// <summary>Registers the assets from dataDir and the scenes, and points persistentDataPath at saveDir.</summary>
        public static void Setup(string dataDir, string saveDir)
        {
            Directory.CreateDirectory(saveDir);
            EngineDriver.SetPersistentDataPath(saveDir);
            Assets.Register(dataDir);
            Scenes.Register();
        }

        /// <summary>Loads build index 0 (开始界面) and runs its first frame.</summary>
        public static void Start()
        {
            SceneManager.LoadScene(0);
            EngineDriver.Step();
        }
    }
}
