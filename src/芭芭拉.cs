/*
 * Barbara splashes the nearest enemy in her row on a timer and periodically raises a water ring
 * that heals her four times. While the ring is up, each splash also heals nearby allies.
 * haveWaterRing is the shared switch: SKL_E sets it, SKL_A reads it, and the fourth self-heal in
 * Treat clears it and removes the ring.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class 芭芭拉 : 角色基类 {

    //普通攻击间隔
    public float 普攻间隔;
    //普通攻击伤害
    public int 普攻伤害;
    //水环间隔
    public float E间隔;
    //水环给她自己的治疗
    public int E自身治疗量;
    //水环每次治疗的间隔
    public int E自身治疗间隔;
    //3*3的范围治疗量
    public int E范围治疗量;
    //Q的范围治疗量
    public int Q范围治疗量;

    private bool haveWaterRing;

    protected override void OnInitForPlace() {
        //初始化参数
        haveWaterRing = false;
        // The random offset is drawn once here, so the period stays fixed for this placement; for
        // example, 普攻间隔 1.5 gives a period from 1.3 to 1.7.
        InvokeRepeating("SKL_A", 0.5f, 普攻间隔 + UnityEngine.Random.Range(-0.2f, 0.2f));

        float t = E间隔;
        // With the 迟滞之水 buff the ring interval doubles before the ±1 s jitter, so 10 becomes a
        // period of 19 to 21 seconds.
        if (Buff管理器.Instance.buffList.Contains("迟滞之水")) {
            t *= 2;
        }

        InvokeRepeating("SKL_E", 2.0f, t + UnityEngine.Random.Range(-1f, 1f));
    }

    protected override void OnUsualDead() {
        var shell = transform.Find("芭芭拉的水环");
        if (shell != null)
            shell.gameObject.GetComponent<光效>().Destroy();
    }

    //普通攻击动画关键帧
    private void SKL_A() {
        if (LevelManager.Instance.CurrLVState != LevelState.Fight)
            return;

        if (isFrozen || dazed || isHiding)
            return;

        // Only enemies within 7 units in her own row count; the splash lands 0.5 left of the first
        // one returned.
        var akuma7m = 魔物管理器.Instance.GetAkumas((int)CurrGrid.Point.y, transform.position, 7, true, true, false);
        if (akuma7m.Count == 0)
            return;

        AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.芭芭拉A, 0.7f);

        var water = ObjectPoolManager.Instance.GetObject("芭芭拉的水花", GameManager.Instance.GameConf.芭芭拉的水花).GetComponent<芭芭拉的水花>();
        water.Init(akuma7m[0].transform.position - new Vector3(0.5f, 0), "character", this, null, 普攻伤害, 1, 999, "usual");

        if (haveWaterRing)
            RangeTreat(E范围治疗量);
    }

    //水环关键帧
    private void SKL_E() {
        haveWaterRing = true;
        AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.芭芭拉E, 0.7f);

        var ring = ObjectPoolManager.Instance.GetObject("芭芭拉的水环", GameManager.Instance.GameConf.芭芭拉的水环).GetComponent<光效>();
        ring.Init(transform.position, "character", this, null, 0, 1, 999, "usual");
        // Parenting the ring to her lets transform.Find locate it by name for removal in Treat and
        // OnUsualDead.
        ring.transform.SetParent(transform);

        AddElement(Element.水);
        // Four self-heals spaced E自身治疗间隔 apart; with an interval of 2 they land at 2, 4, 6 and 8
        // seconds, and the ring goes after the last.
        StartCoroutine(Treat(E自身治疗间隔, this, E自身治疗量, 4));
    }

    //范围治疗
    private void RangeTreat(float treatAmount) {
        // Targets are characters within 2.2 units plus those standing in the grid 2.8 units to the
        // right; each is healed once and given the water element.
        var chars = 角色管理器.Instance.GetChars(transform.position, 2.2f);
        var focusGrid = 网格管理器.Instance.GetGridByWorldPos(transform.position + new Vector3(2.8f, 0));
        if (focusGrid.currCharacter.Count > 0 || focusGrid.currTraveller != null) {
            foreach (var character in focusGrid.currCharacter) {
                chars.Add(character);
            }
        }
        foreach (var character in chars) {
            StartCoroutine(Treat(0, character, treatAmount, 1));
            character.AddElement(Element.水);
        }
    }

    //参数：治疗的人、治疗量、治疗次数
    IEnumerator Treat(float waitTime, 角色基类 character, float treatAmount, int time) {
        for (int i = 0; i < time; i++) {
            yield return new WaitForSeconds(waitTime);
            DoTreat(character, treatAmount);
        }

        // Only the four-heal ring call takes this branch; single heals from RangeTreat and SKL_Q
        // pass a count of 1 and leave the ring alone.
        if (time == 4) {
            //为了处理水环不消失的问题
            haveWaterRing = false;
            var shell = transform.Find("芭芭拉的水环");
            if (shell != null)
                shell.gameObject.GetComponent<光效>().Destroy();
        }
    }

    private void DoTreat(角色基类 character, float treatAmount) {
        character.Treat(treatAmount);
    }

    protected override void SKL_Q() {
        AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.芭芭拉Q, 1);

        var Q = ObjectPoolManager.Instance.GetObject("芭芭拉Q特效", GameManager.Instance.GameConf.芭芭拉Q特效).GetComponent<光效>();
        Q.Init(transform.position, "character", this, null, 0, 1, 999, "usual");

        // Same area as RangeTreat, but with the Q heal amount and without applying the water
        // element.
        var chars = 角色管理器.Instance.GetChars(transform.position, 2.2f);
        var focusGrid = 网格管理器.Instance.GetGridByWorldPos(transform.position + new Vector3(2.8f, 0));
        if (focusGrid.currCharacter.Count > 0 || focusGrid.currTraveller != null) {
            foreach (var character in focusGrid.currCharacter) {
                chars.Add(character);
            }
        }
        foreach (var character in chars) {
            StartCoroutine(Treat(0, character, Q范围治疗量, 1));
        }
    }
}
