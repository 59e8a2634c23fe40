// Stand-in for UnityEngine's Debug (Unity engine, not available here): log lines go to EngineDriver.LogHandler.
namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => EngineDriver.LogHandler?.Invoke(message?.ToString() ?? "Null");
        public static void LogError(object message) => EngineDriver.LogHandler?.Invoke("Error: " + (message?.ToString() ?? "Null"));
    }
}
