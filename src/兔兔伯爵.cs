/*
 * Places a one-shot bomber that explodes once after its attack interval, dealing area damage and
 * then dying. Dying by other means also sets off the explosion, without a second call to Dead.
 */
using UnityEngine;

public class 兔兔伯爵 : 角色基类
{
    public float 普攻间隔;
    float 普通攻击间隔;
    public int 普攻伤害;
    int 普通攻击伤害;
    bool boom;
    protected override void OnInitForPlace()
    {
        boom = false;
        AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.兔兔伯爵放置, 1f);
        普通攻击伤害 = 普攻伤害;
        普通攻击间隔 = 普攻间隔;
        Invoke(nameof(Boom), 普通攻击间隔);
    }

    void Boom()
    {
        DoBoom();
    }
    void DoBoom(bool natural=true)
    {
        // The boom flag limits the explosion to one: the timed Boom path and OnUsualDead both end
        // up here.
        if (boom)
            return;
        boom= true;
        AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.兔兔伯爵爆炸, 1f);
        var sp = Singleton<ObjectPoolManager>.Instance.GetObject("兔兔伯爵爆炸特效", GameManager.Instance.GameConf.兔兔伯爵爆炸特效).GetComponent<兔兔伯爵爆炸特效>();
        sp.Init(transform.position, "character", this, null, 普通攻击伤害, 3, 99,"灰烬");
        sp.canHurtAir = true;
        // natural is false only when called from OnUsualDead, so only the timed path calls
        // Dead(false).
        if(natural)
            Dead(false);
    }

    protected override void OnUsualDead()
    {
        DoBoom(false);
    }
}
