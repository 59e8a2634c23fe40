/// <summary>
/// 丘丘人的木盾
/// </summary>
public class 木盾 : 盾牌基类
{
    protected override string BarElement => "物理";
}
