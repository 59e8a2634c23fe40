/// <summary>
/// 关卡流程状态，按流程先后排列
/// </summary>
public enum LevelState
{
    /// <summary>
    /// Out has value 0, so an unset LevelState field, such as one before any level starts, reads as
    /// Out.
    /// </summary>
    Out,
    MoveToRight,
    TeamConf,
    MoveToLeft,
    Prepare,
    Fight,
    Victory,
    Defeat,
}
