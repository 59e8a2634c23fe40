/*
 * Applies the traveller's weapon, named by PlayerManager.TravllerWeapon, as flat stat bonuses and
 * as per-attack effects. SetBonus adds that weapon's numbers to the traveller's stats.
 * OnNormalAttack and OnSKL_E run after a normal attack or a skill and drive the counters for 试作斩岩,
 * 祭礼剑 and 笛剑. A weapon name not listed gives neither bonus nor effect.
 */
using System.Linq;
using UnityEngine;

public class 武器 : MonoBehaviour
{
    public 旅行者 travller;
    public float AtkUpofPrototypeRancour = 0f; // 试作斩岩攻速加成
    public int CounterofSacrificialSword = 0; // 追踪祭祀剑的计数器
    public int CounterofTheFlute = 0; // 笛剑计数器

    public void SetBonus()
    {
        // Only the stacking bonus is zeroed; the stat changes below add to the traveller's current
        // values rather than set them.
        AtkUpofPrototypeRancour = 0;
        var addAtkA = 0;
        var addAtkE = 0;
        var addHp = 0;
        float addCritRate = 0f;
        float addCritDamage = 0f;
        float addAtkSpeed = 0f;
        switch (Singleton<PlayerManager>.Instance.TravllerWeapon)
        {
            case "银剑":
                addAtkA = 100;
                addAtkE = 75;
                break;
            case "旅行剑":
                addAtkA = 100;
                addAtkE = 75;
                addHp = 750;
                break;
            case "黎明神剑":
                addAtkA = 100;
                addAtkE = 75;
                addCritRate = 0.2f;
                break;

            case "试作斩岩":
                addAtkA = 200;
                addAtkE = 100;
                addHp = 1000;
                break;
            case "祭礼剑":
                addAtkA = 200;
                addAtkE = 200;
                break;
            case "笛剑":
                addAtkA = 200;
                addAtkE = 100;
                addAtkSpeed = 0.1f;
                break;
            case "天空之刃":
                addAtkA = 300;
                addAtkE = 200;
                addCritRate = 0.25f;
                addAtkSpeed = 0.2f;
                break;
            default:
                break;
        }
        travller.atk_A += addAtkA;
        travller.atk_E += addAtkE;

        travller.actMaxHp += addHp;

        travller.critRate += addCritRate;

        travller.critDamage += addCritDamage;

        // Attack-speed bonuses are subtracted from atkSpeed rather than added.
        travller.atkSpeed -= addAtkSpeed;
    }

    /// <summary>
    /// 角色常规攻击后触发
    /// </summary>
    public void OnNormalAttack()
    {
        switch (Singleton<PlayerManager>.Instance.TravllerWeapon)
        {
            case "试作斩岩":
                HandlePrototypeRancour();
                break;
            case "祭礼剑":
                // A normal attack resets this counter, so the next skill gets a fresh 祭礼剑 roll.
                CounterofSacrificialSword = 0;
                break;
            case "笛剑":
                HandleTheFlute();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 角色战技后触发
    /// </summary>
    public void OnSKL_E()
    {
        switch (Singleton<PlayerManager>.Instance.TravllerWeapon)
        {
            case "祭礼剑":
                HandleSacrificialSword();
                break;
            default:
                break;
        }
    }

    private void HandlePrototypeRancour()
    {
        // Each normal attack adds 0.1 and restarts a 5-second timer that clears the bonus; an
        // attack made once the bonus has reached 0.3 clears it at once.
        if (AtkUpofPrototypeRancour < 0.3f)
        {
            AtkUpofPrototypeRancour += 0.1f;
            // The old timer is cancelled first, so only the latest attack's 5-second clear is
            // pending; the method is referenced by its name string.
            CancelInvoke("ReduceAtkUpofPrototypeRancour");
            Invoke("ReduceAtkUpofPrototypeRancour", 5f);
        }
        else
        {
            ReduceAtkUpofPrototypeRancour();
        }
    }

    private void ReduceAtkUpofPrototypeRancour()
    {
        AtkUpofPrototypeRancour = 0f;
    }

    private void HandleSacrificialSword()
    {
        // Random.Range(0, 2) returns 0 or 1, a 50% chance to set attackNum to 5; later skills skip
        // the roll until a normal attack resets the counter.
        if (CounterofSacrificialSword == 0 && Random.Range(0, 2) == 0)
        {
            travller.attackNum = 5;
        }
        CounterofSacrificialSword = 1;
    }

    public void HandleTheFlute()
    {
        // The counter goes from 0 to 5 over five attacks, and the attack that finds it at 5 fires
        // the effect and resets it, so every sixth normal attack triggers.
        if (CounterofTheFlute >= 5)
        {
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.笛剑, 1f);
            var effect = Singleton<ObjectPoolManager>.Instance.GetObject("笛剑特效", Singleton<GameManager>.Instance.GameConf.笛剑特效);
            effect.GetComponent<光效>().Init(transform.position, "character", travller,null,0,1,999,"usual");
            // Monsters in the traveller's row within 2.2 units take physical damage of 1.5 × atk_A
            // × AtkBonus_A, computed through 伤害计算器.
            var list = 魔物管理器.Instance.GetAkumas((int)travller.CurrGrid.Point.y, travller.transform.position, 2.2f).ToList();
            foreach (var akuma in list)
            {
                string source = "笛剑";
                (float pHurt, bool isCrit) damageinfo = 伤害计算器.Instance.HurtAkuma(1.5f * travller.atk_A * travller.AtkBonus_A, Element.物理, 1, travller, akuma, source);
                if (damageinfo.isCrit)
                {
                    // On a crit the source passed to Hurt becomes "笛剑暴击".
                    source += "暴击";
                }
                akuma.Hurt(damageinfo.pHurt, Element.物理, 1, 1, source);
            }

            CounterofTheFlute = 0;
        }
        else
        {
            CounterofTheFlute += 1;
        }

    }
}
