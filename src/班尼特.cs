/*
 * A one-shot support character. On placement it draws at sorting order 1 and plays an entry sound;
 * one second later it spawns a field at its own position, gives characters within 2.2 units a
 * 20-second buff, a 0.5 attack bonus and 火, then removes itself.
 */
using UnityEngine;

public class 班尼特 : 角色基类
{
    public int 伤害;

    protected override void OnInitForPlace()
    {
        foreach (SpriteRenderer sp in sps)
        {
            sp.sortingOrder = 1;
        }
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.班尼特入场, 1f);
        // Invoke looks the method up by name, so SKL_E must keep this exact name.
        Invoke("SKL_E", 1);
    }

    private void SKL_E()
    {
        Singleton<ObjectPoolManager>.Instance.GetObject("班尼特鼓舞领域", Singleton<GameManager>.Instance.GameConf.班尼特鼓舞领域).GetComponent<班尼特鼓舞领域>().Init(transform.position, "character", this, null, 伤害, 3, 999);
        RangeBuff();
    }

    private void RangeBuff()
    {
        foreach (角色基类 ch in 角色管理器.Instance.GetChars(transform.position, 2.2f))
        {
            ch.ApplyBuff("班尼特鼓舞领域", 20);
            ch.StartAtkBonusUp(0.5f, 20);
            ch.AddElement(Element.火);
        }
        Dead(false);
    }
}
