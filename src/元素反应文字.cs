/*
 * Shows a floating reaction label. ShowElementalReactionsText sets the text, nudges the position,
 * picks a colour by reaction name, then starts two coroutines that run side by side. Move drifts
 * the label upward, while Hide scales it to one, waits, fades the alpha and destroys the object,
 * so Hide alone decides how long the label lives.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 元素反应的文本面板
/// </summary>
public class 元素反应文字 : MonoBehaviour
{
    public TextMeshProUGUI text;
    /// <summary>
    /// 改变元素反应
    /// </summary>
    /// <param name="reactionName">反元素应名字</param>
    public void ShowElementalReactionsText(string reactionName)
    {
        text.text = reactionName;
        // A random offset of up to 10 units on each axis spreads out labels that appear at the
        // same spot; it adds to the current local position.
        transform.localPosition += new Vector3(UnityEngine.Random.Range(-10f, 10f), UnityEngine.Random.Range(-10f, 10f));
        // Matching is by exact string; a name not listed keeps the text's current colour, and each
        // listed colour has alpha 1.
        switch (reactionName)
        {
            case "免疫":
                text.color = new Color(0.5254902f, 0.5254902f, 0.5254902f);
                break;
            case "蒸发":
                text.color = new Color(1f, 0.8039216f, 0.4f);
                break;
            case "融化":
                text.color = new Color(1f, 0.8039216f, 0.4f);
                break;
            case "冻结":
                text.color = new Color(0.5764706f, 0.9411765f, 1f);
                break;
            case "感电":
                text.color = new Color(0.83137256f, 0.5176471f, 0.96862745f);
                break;
            case "烈绽放":
                text.color = new Color(1f, 0.60784316f, 0f);
                break;
            case "燃烧":
                text.color = new Color(1f, 0.60784316f, 0f);
                break;
            case "结晶":
                text.color = new Color(1f, 0.60784316f, 0f);
                break;
            case "扩散":
                text.color = new Color(0.42745098f, 1f, 0.79607844f);
                break;
            case "原激化":
                text.color = new Color(0.043137256f, 0.81960785f, 0.23921569f);
                break;
            case "蔓激化":
                text.color = new Color(0.043137256f, 0.81960785f, 0.23921569f);
                break;
            case "绽放":
                text.color = new Color(0.043137256f, 0.81960785f, 0.23921569f);
                break;
            case "超激化":
                text.color = new Color(0.85882354f, 0.5764706f, 1f);
                break;
            case "超绽放":
                text.color = new Color(0.85882354f, 0.5764706f, 1f);
                break;
            case "超导":
                text.color = new Color(0.74509805f, 0.69411767f, 0.9882353f);
                break;
            case "超载":
                text.color = new Color(0.9529412f, 0.42352942f, 0.5803922f);
                break;
        }
        StartCoroutine(Move());
        StartCoroutine(Hide());
    }
    IEnumerator Move()
    {
        // The target is fixed once, 5 units above the start.
        Vector3 targetPos = transform.localPosition + new Vector3(0, 5);
        float duration = 10f;
        float elapsedTime = 0f;
        while (elapsedTime < duration)
        {
            // Falls back to unscaled time when timeScale is 0, so the drift still moves while the
            // game is paused.
            float deltaTime = Time.timeScale > 0 ? Time.deltaTime : Time.unscaledDeltaTime;
            float t = Mathf.Clamp01(elapsedTime / duration);
            // Lerping from the current position with a rising t makes the motion ease out; Hide
            // normally destroys the object long before the 10 second duration ends, which also
            // stops this loop.
            transform.localPosition = Vector3.Lerp(transform.localPosition, targetPos, t);

            elapsedTime += deltaTime;
            yield return null;
        }
    }
    IEnumerator Hide()
    {
        Vector3 startScale = transform.localScale;
        float elapsedTime = 0f;
        float duration = 0.2f;

        Vector3 endScale = Vector3.one;

        while (elapsedTime < duration)
        {
            float t = Mathf.Clamp01(elapsedTime / duration);
            transform.localScale = Vector3.Lerp(startScale, endScale, t);
            // Unlike Move this uses scaled time, so the scale-in and the wait below stall while
            // timeScale is 0.
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        // Snaps to exactly one, since the loop can end before t reaches 1.
        transform.localScale = endScale;
        yield return new WaitForSeconds(1f);
        // The fade counts frames, not time: alpha drops by 0.05 per frame, about 20 frames from 1
        // to near 0.
        for (float i = 1; i > 0; i -= 0.05f)
        {
            text.color = new Color(text.color.r, text.color.g, text.color.b, i);
            yield return null;
        }
        Destroy(gameObject);
    }
}
