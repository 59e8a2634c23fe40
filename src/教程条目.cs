/*
 * The behaviour depends on whether 教程管理器.Instance exists. In the tutorial scene a click only shows
 * the tutorial and the entry stays. Otherwise the click opens the level's panel with pause on and
 * destroys the entry, so each hint works once.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 教程列表中的一条：教程场景中点击显示该教程；关卡中是新解锁教程的提示，点击打开教程面板（暂停游戏）后消失
/// </summary>
public class 教程条目 : MonoBehaviour, IPointerClickHandler
{
    private string tutorialName;

    public void Init(string name)
    {
        tutorialName = name;
        GetComponentInChildren<TextMeshProUGUI>().text = name;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (教程管理器.Instance != null)
        {
            教程管理器.Instance.UpdateTutorialShowPanel(tutorialName);
            return;
        }
        UIManager.Instance.TutorialPanel.Show(tutorialName, true);
        Destroy(gameObject);
    }
}
