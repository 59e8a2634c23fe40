/// <summary>
/// 格子类型：普通格子与空中格子
/// </summary>
public enum GridType
{
    Default,
    Air,
}
