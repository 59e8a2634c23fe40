/// <summary>
/// 角色卡片状态
/// </summary>
public enum CardState
{
    CanPlace,
}
