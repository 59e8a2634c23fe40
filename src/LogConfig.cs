/// <summary>
/// 日志配置，由Debuger.InitLog保存
/// </summary>
public class LogConfig
{
    public bool openLog;        //是否输出日志
    public bool openTime;       //日志前加时间
    public bool showThreadID;   //日志前加线程ID
    public bool showColorName;  //带颜色的名称
    public bool logSave;        //日志写入文件
    public bool showFPS;        //显示帧率
}
