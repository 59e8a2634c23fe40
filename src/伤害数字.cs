/*
 * Sets up a spawned number once, then moves it up at one unit per second for 0.8 s and destroys
 * it. If numbers are turned off, the object is destroyed at once instead. Healing shows the
 * absolute value, so -30 and a 30 of type 治疗 both read +30. A shield hit never gets the crit mark
 * or the larger scale.
 */
using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// 受伤、治疗时飘出的数字：按元素着色，护盾吸收为灰色，治疗为绿色带“+”，暴击放大带“!”；
/// 关闭伤害数字显示时不出现
/// </summary>
public class 伤害数字 : MonoBehaviour
{
    /// <summary>
    /// num为负或type为"治疗"表示治疗；type为元素名或"超载"，决定颜色；
    /// isQing：打在魔物身上；isShield：被护盾吸收；isHealth：魔物受到暴击（角色处恒为false）
    /// </summary>
    public void ShowHurtNum(int num, string type, bool isQing, bool isShield, bool isHealth)
    {
        if (!Singleton<PlayerManager>.Instance.showHurtNum)
        {
            Destroy(gameObject);
            return;
        }
        TextMeshProUGUI text = GetComponentInChildren<TextMeshProUGUI>();
        if (num < 0 || type == "治疗")
        {
            text.text = "+" + Mathf.Abs(num).ToString();
            text.color = new Color(0.6f, 1, 0.7f);
        }
        else
        {
            text.text = num.ToString();
            text.color = isShield ? Color.gray : Singleton<PlayerManager>.Instance.GetColorByElement(type);
        }
        if (isHealth && !isShield)
        {
            text.text += "!";
            transform.localScale = new Vector3(1.5f, 1.5f, 1);
        }
        StartCoroutine(Rise(0.8f));
    }

    // 上浮后消失
    IEnumerator Rise(float time)
    {
        float elapsedTime = 0;
        while (elapsedTime < time)
        {
            elapsedTime += Time.deltaTime;
            transform.position += new Vector3(0, Time.deltaTime);
            yield return null;
        }
        Destroy(gameObject);
    }
}
