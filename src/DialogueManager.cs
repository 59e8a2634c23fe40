using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 剧情对话
/// </summary>
public class DialogueManager : MonoBehaviour
{
    public static DialogueManager Instance;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 播放id对应的对话，结束后调用onFinish
    /// </summary>
    public void LoadDialogueItem(string id, UnityAction onFinish)
    {
        // 对话内容尚未接入，直接结束
        onFinish?.Invoke();
    }
}
