/*
 * Offers a choice of three buffs drawn at random without repeats from a fixed table of names and
 * descriptions, and spawns one card under Group for each buff drawn. Confirm works only once
 * currBuff holds a name. It then appends that name to Buff管理器's list, plays the click sound, hides
 * the panel and moves the level into the MoveToRight state.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public class 选择Buff面板 : MonoBehaviour
{
    public GameObject Group;

    /// <summary>
    /// Keys are buff names shown as card titles, and values are the descriptions shown beneath
    /// them.
    /// </summary>
    public Dictionary<string, string> Buffs = new Dictionary<string, string>();

    public TextMeshProUGUI currBuffText;
    public string currBuff;

    /// <summary>
    /// The table is filled once per instance, and Dictionary.Add throws if a name is ever repeated.
    /// </summary>
    private void Awake()
    {

        Buffs.Add("锋芒毕露", "角色攻击力增加20%，部署时减少20%生命值");

        Buffs.Add("破釜沉舟", "角色攻击力增加40%，生命值上限减少40%");

        Buffs.Add("战意汹涌", "角色生命值等于生命值上限时，攻击力增加30%");

        Buffs.Add("背水一战", "角色生命值低于生命值上限的40%时，攻击力增加60%");

        Buffs.Add("近战弓兵", "弓箭角色处于右侧第1/2/3/4列时，攻击力提高150%/100%/75%/50%，其余位置的弓箭角色攻击力减少20%");

        Buffs.Add("激情互秒", "全场所有单位受到的伤害增加30%");

        Buffs.Add("乘胜追击", "全场所有单位受到暴击后的10s内，防御力减少40%");

        Buffs.Add("因为怕痛……", "近战类角色的生命上限增加100%，攻击力降低40%");

        Buffs.Add("血债血偿", "前4分钟内全场单位每2秒回复生命值上限的1%，其后全场单位每2s损失生命值上限的1%");

        Buffs.Add("新手保护期", "所有我方单位初始获得一个生命上限30%的护盾，10s后清除");

        Buffs.Add("右支左绌", "最左侧两列其上的所有单位每秒扣除5%生命上限的生命值，其余地块其上的所有单位每5s回复1%生命上限的生命值");

        Buffs.Add("初始源能", "初始获得50点能量");

        Buffs.Add("原石迸发", "初始获得350原石");

        Buffs.Add("连吃带拿", "回收角色时，固定回复费用的50%（不与派蒙搜身器叠加）。元素充能效率降低50%");

        Buffs.Add("速战速决", "角色冷却缩短75%，费用变为原来的2倍");

        Buffs.Add("费半功倍", "角色冷却变为原来的两倍，费用减半");
    }

    public void Show(bool isShow)
    {
        gameObject.SetActive(isShow);
        if(isShow)
        {
            // Clearing the selection makes Confirm do nothing until a new buff is chosen.
            currBuff = null;
            currBuffText.text = "请选择其一";
            // Picks are drawn from a copy of the keys and removed as they are taken, so the three
            // cards always differ; with 16 entries the draws range over 0–15, then 0–14, then
            // 0–13.
            List<string> lst = Buffs.Keys.ToList();
            for (int i = 0; i < 3; i++)
            {
                int randomIndex = Random.Range(0, lst.Count);
                string key = lst[randomIndex];
                lst.Remove(key);
                GameObject obj = Instantiate(Singleton<GameManager>.Instance.GameConf.Buff卡片);
                Buff卡片 script = obj.GetComponent<Buff卡片>();
                obj.transform.SetParent(Group.transform, false);
                script.Name.text = key;
                script.Introduction.text = Buffs[key];
            }
        }
    }
    
    public void Confirm()
    {
        // Without a selection the click is ignored, and the panel stays open.
        if(currBuff != null)
        {
            Buff管理器.Instance.buffList.Add(currBuff);
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.点击按钮);
            Show(false);

            // This state is set last, after the panel has closed.
            Singleton<LevelManager>.Instance.CurrLVState = LevelState.MoveToRight;
        }
    }
}
