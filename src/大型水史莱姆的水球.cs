/*
 * An Element.水 enemy projectile. On hitting a 角色基类 it marks it dazed and, if no ball is already
 * attached, sticks to it as a child; after seven seconds Recover clears dazed and pools the ball.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class 大型水史莱姆的水球 : 子弹基类
{
    protected override Element Element => Element.水;
    protected override int elementAmount => 1;
    protected override int poiseDamage => 1;

    protected override void OnHitChar(角色基类 character)
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.大型水史莱姆的水球击中, 0.8f);
        character.dazed = true;
        if (character != null && character.Hp > 0)
        {
            // A child with this ball's name means a ball is already attached, so this one is
            // pooled instead of stacking.
            if (character.transform.Find(gameObject.name) == null)
            {
                transform.position = character.transform.position;
                transform.SetParent(character.transform);
                // Zero gravity keeps the attached ball from falling away while it rides along as a
                // child.
                Rigidbody.gravityScale = 0;
                var sr = GetComponent<SpriteRenderer>();
                // Raised by two so the ball is drawn in front of sprites at its old sorting order.
                sr.sortingOrder = sr.sortingOrder + 2;
                StartCoroutine(Recover(character));
            }
            else
            {
                GoToPool();
            }
        }
        else
        {
            // A missing or dead character gets no attached ball; the projectile is pooled at once.
            GoToPool();
        }
    }

    private IEnumerator Recover(角色基类 character)
    {
        yield return new WaitForSeconds(7);
        character.dazed = false;
        GoToPool();
    }
}
