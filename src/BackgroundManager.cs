/*
 * Picks a background sprite for a level id from sprites set in the inspector.
 */
using UnityEngine.UI;
using UnityEngine;

public class BackgroundManager : Singleton<BackgroundManager>
{
    public Sprite 蒙德;
    public Sprite 璃月;
    public Sprite 稻妻;
    public Sprite 须弥;
    public Sprite 枫丹;
    public Sprite 纳塔;
    public Sprite 至冬;
    public Sprite 深渊;
    /// <summary>
    /// Ids up to 20 give 蒙德 and ids from 1000 give 深渊; anything between, such as 50, returns null.
    /// </summary>
    public Sprite GetSpriteByLVID(int LvId)
    {
        Sprite s = null;
        if (LvId <= 20)
        {
            s = 蒙德;
        }
        if (LvId >= 1000)
        {
            s = 深渊;
        }

        return s;
    }
}
