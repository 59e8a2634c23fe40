/// <summary>
/// 魔物状态
/// </summary>
public enum AkumaState
{
    Idle,
    Walk,
    Repulsed,
    Attack,
    Aim,
    Dead,
    Paralyzed,
}
