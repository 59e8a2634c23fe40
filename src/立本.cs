/*
 * Placing this character plays its entrance sound and starts a coroutine that, a second later,
 * releases five pooled primogems at its position 0.1 s apart and then removes the character.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class 立本 : 角色基类 {


    protected override void OnInitForPlace() {
        AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.立本入场, 1);
        StartCoroutine(CreatePrimogem());
    }

    IEnumerator CreatePrimogem() {
        yield return new WaitForSeconds(1f);

        // If the level is no longer in the fight state, nothing spawns and the character stays.
        if (LevelManager.Instance.CurrLVState != LevelState.Fight)
            yield break;

        GameObject prefab = GameManager.Instance.GameConf.大原石;

        for (int i = 0; i < 5; i++) {
            var prim = ObjectPoolManager.Instance.GetObject(prefab.name, prefab).GetComponent<原石>();
            prim.Init(transform.position);
            yield return new WaitForSeconds(0.1f);
        }

        Dead(false);
    }
}
