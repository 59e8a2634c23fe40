/*
 * Concrete 丘丘人 whose attack element is Element.物理 and which needs no setup on init.
 */
using UnityEngine;

public class 丘丘人 : 丘丘人基类
{
    protected override Element Element_A => Element.物理;

    public override void OnInit()
    {
        
    }
}
