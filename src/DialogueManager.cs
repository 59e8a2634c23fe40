/*
 * Shows a scripted conversation line by line in a panel. LoadDialogueItem finds the entry by id
 * and starts a coroutine that sets the name and text, then waits until Next is called or lineTime
 * seconds pass. Starting a new conversation stops the one already running. When the lines run out,
 * the panel hides and the callback runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 剧情对话：按id取出一段对话，在对话框中逐句显示说话人与台词（点击对话框或过了lineTime秒换下一句），
/// 说完收起对话框并调用回调
/// </summary>
public class DialogueManager : MonoBehaviour
{
    public static DialogueManager Instance;

    public GameObject Panel;
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Text;
    //每句最长显示的秒数
    public float lineTime = 4f;
    //全部对话
    public List<DialogueItem> DialogueList = new List<DialogueItem>();
    private bool next;

    private void Awake()
    {
        Instance = this;
        Panel.SetActive(false);
    }

    /// <summary>
    /// 播放id对应的对话，结束后调用onFinish
    /// </summary>
    public void LoadDialogueItem(string id, UnityAction onFinish)
    {
        StopAllCoroutines();
        // Find returns null for an unknown id, and reading Lines on that null throws.
        StartCoroutine(Play(DialogueList.Find(p => p.Id == id).Lines, onFinish));
    }

    private IEnumerator Play(List<DialogueLine> lines, UnityAction onFinish)
    {
        Panel.SetActive(true);
        foreach (DialogueLine line in lines)
        {
            Name.text = line.Name;
            Text.text = line.Text;
            // Reset for each line, so a click during the previous line can't skip this one.
            next = false;
            float time = 0;
            while (!next && time < lineTime)
            {
                time += Time.deltaTime;
                yield return null;
            }
        }
        Panel.SetActive(false);
        onFinish?.Invoke();
    }

    //点击对话框：下一句
    public void Next()
    {
        next = true;
    }
}

[Serializable]
public class DialogueItem
{
    public string Id;
    public List<DialogueLine> Lines;
}

[Serializable]
public class DialogueLine
{
    public string Name;
    public string Text;
}
