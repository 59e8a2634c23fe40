// Stand-in for UnityEngine's Application, RuntimePlatform and Screen (Unity engine, not available here): the
// Windows desktop player the game was made for, with a settable data folder and a simulated screen.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static string s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "GameStandIn");

        public static string version => "1.0";
        public static bool isEditor => false;
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
        public static string persistentDataPath => s_PersistentDataPath;

        public static void Quit()
        {
            if (EngineDriver.QuitRequested) return;
            EngineDriver.s_QuitRequested = true;
            foreach (MonoBehaviour mb in EngineDriver.LiveComponents<MonoBehaviour>())
                if (mb.m_Awoken) mb.CallMessage("OnApplicationQuit");
            PlayerPrefs.Save();
        }
    }

    public enum RuntimePlatform
    {
        WindowsPlayer = 2,
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen { get; set; } = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = Math.Max(1, width);
            Screen.height = Math.Max(1, height);
            fullScreen = fullscreen;
        }

        internal static void Reset() => SetResolution(1920, 1080, true);
    }
}
