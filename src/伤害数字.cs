using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// 受伤、治疗时飘出的数字
/// </summary>
public class 伤害数字 : MonoBehaviour
{
    /// <summary>
    /// num为负表示治疗；type为元素名或"治疗"等，决定颜色
    /// </summary>
    public void ShowHurtNum(int num, string type, bool isQing, bool isShield, bool isHealth)
    {
        if (!Singleton<PlayerManager>.Instance.showHurtNum)
        {
            Destroy(gameObject);
            return;
        }
        TextMeshProUGUI text = GetComponentInChildren<TextMeshProUGUI>();
        if (num < 0)
        {
            text.text = "+" + (-num).ToString();
            text.color = new Color(0.6f, 1, 0.7f);
        }
        else
        {
            text.text = num.ToString();
            text.color = isShield ? Color.gray : Singleton<PlayerManager>.Instance.SetColorByElement(type);
        }
        StartCoroutine(Rise(0.8f));
    }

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
