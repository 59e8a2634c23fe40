// Stand-in for UnityEngine's Resources and ScriptableObject (Unity engine, not available here): Load returns what
// the host registered with EngineDriver.RegisterAsset; an unregistered Sprite or AudioClip is a blank
// placeholder named after the file, made once per path.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            if (!s_Assets.TryGetValue(path, out Object asset))
            {
                if (typeof(T) == typeof(Sprite)) asset = new Sprite();
                else if (typeof(T) == typeof(AudioClip)) asset = new AudioClip();
                else return null;
                asset.name = path.Substring(path.LastIndexOf('/') + 1);
                s_Assets[path] = asset;
            }
            return asset as T;
        }
    }

    public class ScriptableObject : Object { }
}
