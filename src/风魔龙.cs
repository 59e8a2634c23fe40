/*
 * A boss enemy built on 魔物基类 that moves through three stages, tracked in stage and mirrored to
 * LevelManager.BossStage. Stage 1 begins behind a large shield. Once the shield is gone, the first
 * hit paralyses the boss and lowers its defence. Recover moves it to stage 2, and falling to 40%
 * HP in stage 2 moves it to stage 3. CheckSkl rolls a skill for the current stage and plays its
 * animation. Each SKLn method picks targetGrid, which its SKLnCreate counterpart then reads, so
 * SKLn must run first; skill 1 is the exception, since CheckSkl picks its targetGrid. SKL2 and
 * SKL6 open a window in which a knockback can interrupt the cast.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;


public class 风魔龙 : 魔物基类
{
    public GameObject redEyeEf;

    public float 技能1伤害;
    public float 技能2伤害;
    public float 技能3伤害;
    public float 技能4伤害;
    public float 技能5伤害;
    public float 技能6伤害;

    /// <summary>
    /// Working copies of the 技能n伤害 values, set in OnInit. The inspector values stay untouched, so
    /// the challenge-mode doubling is applied once per init rather than stacking.
    /// </summary>
    public float SklAtk1, SklAtk2, SklAtk3, SklAtk4, SklAtk5, SklAtk6;
    public int stage;
    int targetLine;
    int skl;
    bool skl2tip, skl6tip;
    网格 targetGrid;
    bool canBreak;
    protected override Vector3 OffsetPos
    {
        get { return new Vector3(6.56f, 0.5f); }
    }
    protected override AudioClip AttackAudioClip => GameManager.Instance.GameConf.丘丘人攻击;
    protected override Element Element_A => Element.物理;
    public override void OnInit()
    {
        redEyeEf.SetActive(false);
        freezeResistance = 0;
        repulseResistanceProportion = 0f;
        AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.风魔龙入场, 0.7f);
        SetShield("风魔龙", 100000, false, 0f);
        currGrid = 网格管理器.Instance.GetGridByLineNum(2);
        stage = 1;
        LevelManager.Instance.BossStage = 1;
        SklAtk1= 技能1伤害;
        SklAtk2 = 技能2伤害;
        SklAtk3 = 技能3伤害;
        SklAtk4 = 技能4伤害;
        SklAtk5 = 技能5伤害;
        SklAtk6 = 技能6伤害;
        if (PlayerManager.Instance.challengeMode)
        {
            SklAtk1 *= 2;
            SklAtk2 *= 2;
            SklAtk3 *= 2;
            SklAtk4 *= 2;
            SklAtk5 *= 2;
            SklAtk6 *= 2;
        }
    }
    public void StartFight()
    {
        LevelManager.Instance.CurrLVState = LevelState.Fight;
    }
    public void Move()
    {
        targetLine = UnityEngine.Random.Range(1, 4);
        StartCoroutine(DoMove(5,transform.position, transform.position + new Vector3(0, (targetLine - (int)CurrGrid.Point.y) * 1.45f)));
    }
    IEnumerator DoMove(float duration, Vector3 startPosition, Vector3 targetPosition)
    {
        float elapsedTime = 0f;
        while (elapsedTime < duration)
        {
            float t = elapsedTime / duration;
            transform.position = Vector3.Lerp(startPosition, targetPosition, t);
            elapsedTime += Time.deltaTime;
            yield return null;
            // After every frame, currGrid is re-read from the new position, and lineNums is
            // rebuilt as the three lines centred on it. This keeps the boss's occupied rows in
            // step while it slides.
            currGrid = 网格管理器.Instance.GetGridByWorldPos(transform.position);
            lineNums = new List<int> { (int)currGrid.Point.y - 1, (int)currGrid.Point.y, (int)currGrid.Point.y + 1 };
        }
        // Snaps to the exact target, because the loop stops one frame short of t reaching 1.
        transform.position = targetPosition;
    }
    #region 受击
    //受击
    protected override float OnHurt(float hurtValue, Element hurtElement, int ElementAmount, int poiseDamage, string hurtType = "usual")
    {
        // While any shield remains, hits only play a sound. Paralysis needs the shield gone, the
        // boss in stage 1, and the boss not already paralysed.
        if (shields.Count > 0)
        {
            AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.风魔龙白盾受击, 0.2f);
        }
        else
        {
            if (CurrState != AkumaState.Paralyzed)
            {
                if (stage == 1)
                {
                    AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.风魔龙瘫痪);
                    animator.Play("风魔龙瘫痪");
                    CurrState = AkumaState.Paralyzed;
                    // In challenge mode the net drop is 0.25 instead of 0.5. After Recover adds
                    // 0.5, DefBonus ends 0.25 above its starting value there.
                    DefBonus -= 0.5f;
                    if (PlayerManager.Instance.challengeMode)
                    {
                        DefBonus += 0.25f;
                    }
                }
            }
        }
        // This check runs on every hit regardless of shields, but only once, because stage becomes
        // 3 inside it. Stage 3 stacks a further 0.5 DefBonus.
        if (stage == 2 && Hp <= maxHp * 0.4f)
        {
            redEyeEf.SetActive(true);
            stage = 3;
            LevelManager.Instance.BossStage = 3;
            DefBonus += 0.5f;
            DialogueManager.Instance.LoadDialogueItem("1-20_1", null);
            CreateWendyCard();
        }
        // The damage passes through unchanged; this override only drives stage transitions.
        return hurtValue;
    }

    void CreateWendyCard()
    {
        //生成睿缇拉的卡牌
        StartCoroutine(UIManager.Instance.ConveyerBelt.CreateCards(3, 14));
    }
    #endregion

    #region 恢复
    /// <summary>
    /// Moves the boss from paralysis to stage 2 and gives back the 0.5 defence removed on
    /// paralysis.
    /// </summary>
    public void Recover()
    {
        stage = 2;
        LevelManager.Instance.BossStage = 2;
        animator.Play("风魔龙");
        CurrState = AkumaState.Walk;
        DefBonus += 0.5f;
    }
    #endregion

    #region 技能
    //检查是否可使用技能
    public void CheckSkl(int time)
    {
        int sklNum = 0;
        // Only the time value that matches the current stage rolls a skill: 15 with stage 1 rolls
        // 1–3, 12 with stage 2 rolls 1–5, and 10 with stage 3 rolls 1–6. Any other pairing leaves
        // sklNum at 0, so skl is cleared and no animation plays.
        switch (time)
        {
            case 10://第三阶段
                if (stage == 3)
                {
                    sklNum = UnityEngine.Random.Range(1, 7);
                }
                break;
            case 12://第二阶段
                if (stage == 2)
                {
                    sklNum = UnityEngine.Random.Range(1, 6);
                }
                break;
            case 15://第一阶段
                if (stage == 1)
                {
                    sklNum = UnityEngine.Random.Range(1, 4);
                }
                break;
        }
        skl = sklNum;
        if (sklNum == 1)
        {
            // Skill 1 picks its target here rather than in a SKL1 step. The random point is drawn
            // from x −5.5..2 and y −4..1.8, the same area that skills 2 and 4 use.
            targetGrid = 网格管理器.Instance.GetGridByWorldPos(new Vector2(UnityEngine.Random.Range(-5.5f, 2f), UnityEngine.Random.Range(-4f, 1.8f)));
            var yellow = ObjectPoolManager.Instance.GetObject("警戒环", GameManager.Instance.GameConf.警戒环).GetComponent<光效>();
            yellow.Init(targetGrid.Position, "akuma", null, this, 0, 1, 999, "usual");
            yellow.GetComponent<Animator>().speed = 0.5f;
        }
        if (sklNum > 0)
        {
            animator.Play(string.Format("风魔龙技能{0}", sklNum));
        }
    }

    //技能1

    //技能1移动
    public void SKL1Move(int isBefore)
    {
        // With isBefore equal to 1, the boss jumps to the target cell plus OffsetPos. Any other
        // value puts it back at OffsetPos itself, treated as a world position of (6.56, 0.5).
        if (isBefore == 1)
        {
            transform.position = OffsetPos + targetGrid.Position;
        }
        else
        {
            transform.position = OffsetPos;
        }
    }
    public void SKL1()
    {
        AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.风魔龙技能1);
        ObjectPoolManager.Instance.GetObject("大风车特效", GameManager.Instance.GameConf.大风车特效).GetComponent<大风车特效>().Init(targetGrid.Position, "akuma", null, this, SklAtk1, 3, 999, "usual");
    }
    //技能2
    //警戒线
    public void SKL2()
    {
        if (!skl2tip) StartCoroutine(UIManager.Instance.ShowTips("利用击退打断风魔龙的施法", 2, 100, true));
        skl2tip = true;
        // Opens the interrupt window and zeroes breakCounter, so only knockbacks counted from this
        // cast can reach the threshold checked in Repulsed.
        canBreak = true;
        breakCounter = 0;
        targetGrid = 网格管理器.Instance.GetGridByWorldPos(new Vector2(UnityEngine.Random.Range(-5.5f, 2f), UnityEngine.Random.Range(-4f, 1.8f)));
        var yellow = ObjectPoolManager.Instance.GetObject("警戒线", GameManager.Instance.GameConf.警戒线).GetComponent<光效>();
        // The warning line is drawn at x 0 on the target row; the tornado from SKL2Create starts
        // at x 2.5 on the same row.
        yellow.Init(new Vector2(0, targetGrid.Position.y), "akuma", null, this, 0, 1, 999, "usual");
        yellow.GetComponent<Animator>().speed = 0.2f;
        // Invoke looks the method up by its name string, so renaming PlayAudioSKL25 would silently
        // stop the sound.
        Invoke("PlayAudioSKL25", 1);
    }
    void PlayAudioSKL25()
    {
        AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.风魔龙技能25);
    }

    void SKL2Create()
    {
        // Once the tornado is released, the cast can no longer be broken.
        canBreak = false;
        AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.风丘丘萨满发射龙卷风);
        ObjectPoolManager.Instance.GetObject("风丘丘萨满的龙卷风", GameManager.Instance.GameConf.风丘丘萨满的龙卷风).GetComponent<风丘丘萨满的龙卷风>().Init((int)SklAtk2, new Vector3(2.5f, targetGrid.Position.y), -200f, (int)targetGrid.Point.y, false, targetGrid.Position, null, this, false, "usual", true);
    }

    //技能3
    public void SKL3()
    {
        // Unlike the random picks, skill 3 aims at the cell under travller at cast time.
        // SKL3Create also limits its hit to that character through onlychar.
        targetGrid = 网格管理器.Instance.GetGridByWorldPos(角色管理器.Instance.travller.transform.position);
        var yellow = ObjectPoolManager.Instance.GetObject("警戒环", GameManager.Instance.GameConf.警戒环).GetComponent<光效>();
        yellow.Init(targetGrid.Position, "akuma", null, this, 0, 1, 999, "usual");
        yellow.GetComponent<Animator>().speed = 0.7f;
        AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.风魔龙技能34);//风炮和风弹用一个音效
    }
    public void SKL3Create()
    {
        var w = ObjectPoolManager.Instance.GetObject("风魔龙的风弹", GameManager.Instance.GameConf.风魔龙的风弹).GetComponent<风魔龙的风弹>();
        w.Init((int)SklAtk3, transform.position, -300f, (int)targetGrid.Point.y, false, targetGrid.Position, null, this, false, "usual", true);
        w.onlychar = 角色管理器.Instance.travller;
    }

    //技能4
    public void SKL4()
    {
        targetGrid = 网格管理器.Instance.GetGridByWorldPos(new Vector2(UnityEngine.Random.Range(-5.5f, 2f), UnityEngine.Random.Range(-4f, 1.8f)));
        var yellow = ObjectPoolManager.Instance.GetObject("警戒环", GameManager.Instance.GameConf.警戒环).GetComponent<光效>();
        yellow.Init(targetGrid.Position, "akuma", null, this, 0, 1, 999, "usual");
        yellow.GetComponent<Animator>().speed = 0.5f;
        AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.风魔龙技能34);
    }
    public void SKL4Create()
    {
        // The cannon spawns 5 units above the boss and travels to the cell chosen in SKL4.
        ObjectPoolManager.Instance.GetObject("风魔龙的风炮", GameManager.Instance.GameConf.风魔龙的风炮).GetComponent<风魔龙的风炮>().Init((int)SklAtk4, transform.position + new Vector3(0, 5), -500f, (int)targetGrid.Point.y, false, targetGrid.Position, null, this, false, "usual", true);

    }

    //技能5
    public void SKL5()
    {
        // Skill 5 always targets the cell at world point (0, −1).
        targetGrid = 网格管理器.Instance.GetGridByWorldPos(new Vector2(0, -1));
        var yellow = ObjectPoolManager.Instance.GetObject("警戒环", GameManager.Instance.GameConf.警戒环).GetComponent<光效>();
        yellow.Init(targetGrid.Position, "akuma", null, this, 0, 1, 999, "usual");
        yellow.GetComponent<Animator>().speed = 0.2f;
        Invoke("PlayAudioSKL25", 2);
    }
    public void SKL5Create()
    {
        ObjectPoolManager.Instance.GetObject("风魔龙吐息特效", GameManager.Instance.GameConf.风魔龙吐息特效).GetComponent<风魔龙吐息特效>().Init(targetGrid.Position, "akuma", null, this, SklAtk5, 3, 999, "usual");
    }

    //技能6
    public void SKL6()
    {
        if (!skl6tip) StartCoroutine(UIManager.Instance.ShowTips("利用击退打断风魔龙的施法", 2, 100, true));
        skl6tip = true;
        // Same interrupt window as SKL2; SKL6Create closes it when the attack lands.
        canBreak = true;
        breakCounter = 0;
        AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.风魔龙技能7);
    }
    public void SKL6Create()
    {
        AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.风魔龙技能7命中);
        canBreak = false;
        ObjectPoolManager.Instance.GetObject("风魔龙的终天闭幕曲", GameManager.Instance.GameConf.风魔龙终天闭幕曲特效).GetComponent<风魔龙的终天闭幕曲>().Init(Vector2.zero, "akuma", null, this, SklAtk6, 5, 999, "usual");
    }
    #endregion

    #region 硬直
    public override IEnumerator Repulsed(float time, float speed, 角色基类 chara, string tag)
    {
        // When a cast is breakable and breakCounter has reached 10, the knockback interrupts the
        // skill instead of moving the boss. Otherwise the base knockback runs normally.
        if (canBreak && breakCounter >= 10) Broken();
        else yield return StartCoroutine(base.Repulsed(time, speed, chara, tag));
    }
    void Broken()
    {
        canBreak = false;
        // Playing the idle animation abandons the skill animation, so its remaining steps do not
        // fire.
        animator.Play("风魔龙");
    }
    #endregion

    #region 衍生根指
    //召唤风魔龙的根指
    public void CreateAkuma()
    {
        魔物刷新管理器.Instance.UpdateWaveAkuma();
        // Caps wave growth at stage²×3: up to wave 3 in stage 1, 12 in stage 2, and 27 in stage 3.
        // Waves are still refreshed once the cap is reached.
        if (LevelManager.Instance.currWave < stage * stage * 3)
        {
            LevelManager.Instance.currWave += 1;
        }
    }
    #endregion

    #region 死亡
    //死亡
    protected override void OnDead(bool isUsual)
    {
        // Only a usual death plays the death sequence. Victory is set 3 seconds later so the death
        // animation can play first, and the remaining monsters are cleared at once.
        if (isUsual)
        {
            AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.风魔龙死亡);
            animator.Play("风魔龙死亡");
            Invoke("AfterDead", 3);
            魔物管理器.Instance.ClearAkuma();
        }
    }
    void AfterDead()
    {
        LevelManager.Instance.CurrLVState = LevelState.Victory;
    }
    #endregion
}
