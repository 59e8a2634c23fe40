/*
 * Places an archer that shoots a straight pooled arrow at a monster in its row on a fixed repeat.
 * Its Q fires a 60-arrow volley. Damage and interval are copied from the public fields at
 * placement, so later changes to those fields do not affect a placed archer.
 */
using System.Collections.Generic;
using UnityEngine;

public class 安柏 : 角色基类
{
    public float 普攻间隔;
    float 普通攻击间隔;
    public int 普攻伤害;
    int 普通攻击伤害;
    Vector3 createArrowOffsetPos = new Vector3(0f, 0f);

    protected override void OnInitForPlace()
    {
        普通攻击伤害 = 普攻伤害;
        普通攻击间隔 = 普攻间隔;
        InvokeRepeating("Shoot", 0.5f, 普通攻击间隔);
    }

    void Shoot()
    {
        if (LevelManager.Instance.CurrLVState != LevelState.Fight)
        {
            return;
        }
        // Each regular shot checks the fight state, crowd control and a target before it fires.
        if (isFrozen || dazed || isHiding)
            return;//眩晕冰冻中不做任何处理
        var akumas = 魔物管理器.Instance.GetAkumas((int)CurrGrid.Point.y, transform.position, 100f, true, true, false);
        if (akumas.Count == 0)
            return;
        var akuma = 魔物管理器.Instance.GetAkuma(akumas, (int)CurrGrid.Point.y, transform.position, true, true, false,false);
        if (akuma == null)
            return;
        AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.射击, 0.4f);

        普通箭 arrow = Singleton<ObjectPoolManager>.Instance.GetObject("普通箭", GameManager.Instance.GameConf.普通箭).GetComponent<普通箭>();
        arrow.Init(普通攻击伤害, transform.position + createArrowOffsetPos, 400f, (int)CurrGrid.Point.y, false, akuma.transform.position, this, null);
        // Regular arrows can hit flying monsters only while the archer itself is flying. The Q
        // volley does not set this.
        arrow.canHurtAir= isFlying;
    }

    protected override void SKL_Q()
    {
        StartCoroutine(Shoot_Q());

    }

    private System.Collections.IEnumerator Shoot_Q()
    {
        // 60 arrows at 0.03-second spacing take about 1.8 seconds, with no target, state or
        // crowd-control check.
        for (int i = 0; i < 60; i++)
        {
            AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.射击, 0.4f);

            普通箭 普通箭 = Singleton<ObjectPoolManager>.Instance.GetObject("普通箭", GameManager.Instance.GameConf.普通箭).GetComponent<普通箭>();
            // Each arrow starts jittered by up to ±0.3 in x and ±0.5 in y.
            Vector3 createPos = transform.position + createArrowOffsetPos + new Vector3(Random.Range(-0.3f, 0.3f), Random.Range(-0.5f, 0.5f));
            // The target is one unit to the right of each arrow's own start, so the volley flies
            // rightward in parallel at speed 500, faster than the 400 of regular shots.
            普通箭.Init(普通攻击伤害, createPos, 500f, (int)CurrGrid.Point.y, false, createPos + Vector3.right * 1f, this, null);
            yield return new WaitForSeconds(0.03f);
        }
    }
}
