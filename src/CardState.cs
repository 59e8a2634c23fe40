/// <summary>
/// 角色卡片状态
/// </summary>
public enum CardState
{
    CanPlace,
    //冷却中
    CD,
    //原石不足
    NotEnoughPrimogem,
}
