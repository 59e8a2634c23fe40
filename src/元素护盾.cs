/// <summary>
/// 深渊法师的元素护盾，元素由预制体设定
/// </summary>
public class 元素护盾 : 盾牌基类
{
    public Element element;

    /// <summary>
    /// Uses the enum name of the prefab's element as the bar's element string.
    /// </summary>
    protected override string BarElement => element.ToString();
}
