/*
 * Fire-axe 丘丘暴徒. It starts with 火 on its body and a burning weapon sprite, and every hit syncs the
 * weapon sprite and attack element with whether 火 is still on its body. StartJump works at most
 * once per instance and plays a jump-chop animation. Jump moves the enemy 2 units left over 0.7 s.
 * SpAttack deals one boosted hit and then restores the normal attack value and animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FToolBox;

public class 火斧丘丘暴徒 : 丘丘暴徒基类
{
    public Sprite burn;
    public Sprite extinguish;
    public GameObject weapon;

    bool Jumped;
    protected override Element Element_A => Element.火;
    public override void OnInit_()
    {
        ElementOnBody.Add(Element.火);
        weapon.GetComponent<SpriteRenderer>().sprite = burn;
    }
    public override float OnHurt_(float hurtValue, Element hurtElement, int ElementAmount, int poiseDamage, string hurtType)
    {
        if (!ElementOnBody.Contains(Element.火))
        {
            weapon.GetComponent<SpriteRenderer>().sprite = extinguish;
            // Once the fire is gone, its attacks deal 物理 instead of 火 until 火 is back on its body.
            actualElement_A = Element.物理;
        }
        else if (ElementOnBody.Contains(Element.火)) 
        {
            weapon.GetComponent<SpriteRenderer>().sprite = burn;
            actualElement_A = Element.火;
        }
        return hurtValue;
    }
    public void StartJump()
    {
        if(Jumped)
        {
            return;
        }
        Jumped = true;
        // Random.Range(0, 100) returns 0 to 99, so outside challenge mode the chop has a 50%
        // chance. Jumped is set either way, so a miss is final.
        if(Singleton<PlayerManager>.Instance.challengeMode || Random.Range(0, 100) < 50)
        {
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.火斧丘丘暴徒跳劈, 0.7f);
            animator.Play(name + "跳劈");
        }
    }

    public void Jump()
    {
        StartCoroutine(DoJump(0.7f, transform.position, transform.position + new Vector3(-2, 0)));
    } 

    private IEnumerator DoJump(float duration, Vector3 startPosition, Vector3 targetPosition)
    {
        // 记录开始时间
        float elapsedTime = 0f;

        // 在持续时间内执行插值
        while (elapsedTime < duration)
        {
            // 计算插值系数
            float t = elapsedTime / duration;

            // This is a linear per-frame move. t never reaches 1 inside the loop, so the position
            // is set exactly after it ends.
            transform.position = Vector3.Lerp(startPosition, targetPosition, t);

            // 更新经过的时间
            elapsedTime += Time.deltaTime;

            yield return null;
        }

        // 确保最终位置精确到目标位置
        transform.position = targetPosition;
    }
    public void SpAttack()
    {
        // The base value is 250, or 500 while 火 is on the body, and it doubles in challenge mode.
        // Example: lit in challenge mode gives 1000.
        actualATK = 250;
        if(ElementOnBody.Contains(Element.火))
        {
            actualATK = 500;
        }
        if(Singleton<PlayerManager>.Instance.challengeMode)
        {
            actualATK *= 2;
        }
        Attack();
        // This restores the configured attack right after Attack has used the boosted value.
        actualATK = akumaInfo.Atk;
        AttackAnimation = name + "攻击";
    }
}
