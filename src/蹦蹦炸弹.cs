/*
 * Makes a buried bomb that wakes after 唤醒时间 seconds and explodes once when a monster, or a shield
 * whose monster is in its row, touches it. The explosion spawns a pooled damage effect, then takes
 * the bomb out of the manager, the card callbacks and its grid cell before destroying it.
 */
using System.Collections.Generic;
using UnityEngine;

public class 蹦蹦炸弹 : 角色基类
{
    public int 唤醒时间;
    public int 爆炸伤害;

    private bool waken = false;
    public bool Waken
    {
        get { return waken; }
        set
        {
            waken = value;
            if (waken)
            {
                // The animator state name is built from the GameObject name, so the object's name
                // must match the names of its animator states.
                animator.Play(name + "出土");
            }
            else
            {
                animator.Play(name + "土中");
            }
        }
    }

    private bool boom;

    protected override void OnInitForPlace()
    {
        boom = false;
        Waken = false;

        Invoke("DoAwake", 唤醒时间);
    }

    void DoAwake()
    {
        Waken = true;
    }

    private void OnTriggerStay2D(Collider2D coll)
    {
        if (Waken)
        {
            if (coll.TryGetComponent(out 魔物基类 akuma))
            {
                // The bomb only goes off for a monster standing in the same grid row, which is the
                // same Point.y; an enemy touching it from another row is ignored.
                if (CurrGrid != null && akuma.CurrGrid != null && akuma.CurrGrid.Point.y == CurrGrid.Point.y)
                {
                    Boom();
                }
            }
            else
            {
                if (coll.TryGetComponent(out 盾牌基类 shield)
                    && CurrGrid != null && shield.akuma.CurrGrid != null
                    && shield.akuma.CurrGrid.Point.y == CurrGrid.Point.y)
                {
                    Boom();
                }
            }
        }
    }

    private void Boom()
    {
        DoBoom();
    }

    private void DoBoom()
    {
        // OnTriggerStay2D can fire on several physics steps and for several colliders, so this
        // flag lets only the first call explode.
        if (boom)
        {
            return;
        }

        boom = true;

        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.火元素箭命中);
        Singleton<ObjectPoolManager>.Instance.GetObject("兔兔伯爵爆炸特效", Singleton<GameManager>.Instance.GameConf.兔兔伯爵爆炸特效).GetComponent<兔兔伯爵爆炸特效>().Init(
            transform.position,
            "character",
            this, null,
            爆炸伤害, 3, 99,
            "灰烬");

        //重置角色
        角色管理器.Instance.RemoveCharacter(this);
        // Turning off the collider stops further trigger calls while the object waits to be
        // destroyed.
        GetComponent<Collider2D>().enabled = false;
        hp = 0;
        StopAllCoroutines();
        CancelInvoke();
        角色管理器.Instance.RemoveOnClickCardActionLins(OnClickCard);
        角色管理器.Instance.RemoveOnCancelCardActionLins(OnCancelCard);

        //移除角色绑定
        if (CurrGrid != null)
        {
            if (CurrGrid.currCharacter.Contains(this))
            {
                CurrGrid.currCharacter.Remove(this);
            }
            CurrGrid = null;
        }

        // Unity's Destroy takes effect at the end of the frame, so the Dead(false) call below
        // still runs on this object.
        Destroy(gameObject);
        Dead(false);
    }

}
