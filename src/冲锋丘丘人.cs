/*
 * 丘丘人 that starts with Element.火 on its body. 0.1 s after init, if it is still walking, it
 * charges: isHighSpeed is set, actualSpeed is divided by 4, and DefBonus rises by 0.5. SpAttack
 * hits harder during the charge and then Recover undoes it. Knockback is ignored during the charge
 * until breakCounter reaches 5. Each hit sets the weapon sprite and attack element according to
 * whether 火 is still on the body.
 */
using QFramework;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class 冲锋丘丘人 : 丘丘人基类
{
    public Sprite burn;
    public Sprite extinguish;
    public GameObject weapon;
    protected override Element Element_A => Element.火;

    public override void OnInit()
    {
        ElementOnBody.Add(Element.火);
        weapon.GetComponent<SpriteRenderer>().sprite = burn;
        Invoke("Charge", 0.1f);
    }

    private void Charge()
    {

        if (CurrState == AkumaState.Walk)
        {
            //开启高速
            isHighSpeed = true;
            actualSpeed = actualSpeed / 4;
            DefBonus += 0.5f;
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.冲锋丘丘人冲锋,0.8f);
        }
    }

    private void Recover()
    {
        // DefBonus is only lowered if a charge raised it, so extra Recover calls do not push it
        // further down.
        if (isHighSpeed)
        {
            DefBonus -= 0.5f;
        }
        isHighSpeed = false;
        actualSpeed = akumaInfo.Speed+ UnityEngine.Random.Range(-akumaInfo.SpeedFloat, akumaInfo.SpeedFloat);
        actualATK = akumaInfo.Atk;
    }

    public void SpAttack()
    {
        if (isHighSpeed)
        {
            // Charge damage starts at 300 and doubles to 600 with 火 on the body. It is then
            // multiplied by 1.5 in challenge mode, giving 900.
            actualATK = 300;
            if (ElementOnBody.Contains(Element.火))
            {
                actualATK = 300 * 2;
            }

            //挑战模式攻击力提升
            if (PlayerManager.Instance.challengeMode)
            {
                actualATK*=1.5f;
            }

            Attack();
        }
        Recover();
    }

    public override IEnumerator Repulsed(float time, float speed, 角色基类 chara,string tag)
    {
        // Enough breaks end the charge first, so the knockback below then applies.
        if (isHighSpeed && breakCounter >= 5)
            Recover();
        if (!isHighSpeed || breakCounter >= 5)
        {
            yield return StartCoroutine(base.Repulsed(time, speed, chara,tag));
        }
    }

    public override float OnHurt_(float hurtValue, Element hurtElement, int ElementAmount, int poiseDamage,string hurtType)
    {
        if (!ElementOnBody.Contains(Element.火))
        {
            weapon.GetComponent<SpriteRenderer>().sprite = extinguish;
            actualElement_A = Element.物理;
        }
        else if (ElementOnBody.Contains(Element.火))
        {
            weapon.GetComponent<SpriteRenderer>().sprite = burn;
            actualElement_A = Element.火;
        }
        return hurtValue;
    }
}
