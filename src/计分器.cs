/*
 * Writes the given score on a label, under a fixed "当前分数：" heading line.
 */
using UnityEngine;
using TMPro;

public class 计分器 : MonoBehaviour
{
    public TextMeshProUGUI text;
    public void Set(int num)
    {
        text.text = string.Format("当前分数：\r\n{0}",num);
    }
}
