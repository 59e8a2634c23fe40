/// <summary>
/// 日志入口：保存启动时给出的日志配置
/// </summary>
public static class Debuger
{
    /// <summary>
    /// Starts as a LogConfig with every flag false until InitLog replaces it.
    /// </summary>
    public static LogConfig Config { get; private set; } = new LogConfig();

    public static void InitLog(LogConfig config)
    {
        Config = config;
    }
}
