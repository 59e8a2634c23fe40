// Stand-in for UnityEngine.SceneManagement (Unity engine, not available here): scenes are the builders the host
// registered with EngineDriver.RegisterScene; a load happens at the end of the frame (or at the start of the
// next Step when asked between frames), replacing every object that is not DontDestroyOnLoad.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }
        public int buildIndex { get; }
    }

    public enum LoadSceneMode
    {
        Single = 0,
    }

    public class SceneManager
    {
        internal static Scene s_ActiveScene = new Scene(null, -1);

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => s_ActiveScene;

        public static void LoadScene(int sceneBuildIndex) => EngineDriver.RequestLoad(sceneBuildIndex);
        public static AsyncOperation LoadSceneAsync(string sceneName) => EngineDriver.RequestLoad(EngineDriver.SceneIndex(sceneName));

        internal static void RaiseSceneLoaded(Scene scene)
        {
            if (sceneLoaded == null) return;
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
            {
                try
                {
                    handler(scene, LoadSceneMode.Single);
                }
                catch (Exception e)
                {
                    EngineDriver.LogException(e);
                }
            }
        }
    }
}
