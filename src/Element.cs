/// <summary>
/// 元素。NONE为默认值，表示无元素（光效、砂糖Q吸收前）
/// </summary>
public enum Element
{
    /// <summary>
    /// Declared first, so it has value 0, and default(Element) and unset fields read as NONE.
    /// </summary>
    NONE,
    物理,
    火,
    水,
    冰,
    雷,
    风,
    岩,
    草,
    冻结,
    燃烧,
    激化,
}
