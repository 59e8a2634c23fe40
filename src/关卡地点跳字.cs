/*
 * Sets the label, then destroys the object after two seconds of scaled time, so it stays on screen
 * while the game is paused.
 */
using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// 进入关卡时跳出的地点名
/// </summary>
public class 关卡地点跳字 : MonoBehaviour
{
    public void Show(string text)
    {
        GetComponentInChildren<TextMeshProUGUI>().text = text;
        StartCoroutine(DestroyLater(2f));
    }

    IEnumerator DestroyLater(float time)
    {
        yield return new WaitForSeconds(time);
        Destroy(gameObject);
    }
}
