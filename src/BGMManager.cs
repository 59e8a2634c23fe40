/// <summary>
/// 战斗音乐
/// </summary>
public class BGMManager : Singleton<BGMManager>
{
    /// <summary>
    /// 按波次切换战斗音乐：2、3为第一、二个大波，4为最后一波
    /// </summary>
    public void PlayBGMInFighting(int bgmNum)
    {
        // 关卡的战斗音乐列表尚未接入，暂不切换
    }
}
