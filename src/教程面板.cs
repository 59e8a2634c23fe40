/*
 * Shows one tutorial by name, records it as unlocked and, if asked, freezes time. The paused flag
 * remembers that this panel did the freezing, so Close restores timeScale only in that case and
 * leaves it alone otherwise.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡内弹出的教程面板：显示教程的名称、说明与图片，并记入已解锁的教程
/// </summary>
public class 教程面板 : MonoBehaviour
{
    public Image image;
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Introduction;
    //打开时暂停了游戏
    private bool paused;

    /// <summary>
    /// 显示教程，pause 为真时暂停游戏直到关闭
    /// </summary>
    public void Show(string name, bool pause)
    {
        // The name must exist in TutorialInfoList. An unknown name leaves item null.
        TutorialInfoItem item = Singleton<GameManager>.Instance.TutorialInfo.TutorialInfoList.Find(p => p.Name == name);
        Name.text = item.Name;
        Introduction.text = item.Introduction;
        image.sprite = Resources.Load<Sprite>("图片/UI/教程/" + item.Name);
        Singleton<BagManager>.Instance.AddTutorial(name);
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.弹窗弹出, 1f);
        gameObject.SetActive(true);
        paused = pause;
        if (pause)
        {
            Time.timeScale = 0;
        }
    }

    //绑定在 关闭按钮 上
    public void Close()
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.弹窗收回, 1f);
        gameObject.SetActive(false);
        if (paused)
        {
            // Restores PlayerManager.TimeSpeed instead of 1, so a sped-up game resumes at the
            // player's chosen speed.
            Time.timeScale = Singleton<PlayerManager>.Instance.TimeSpeed;
            paused = false;
        }
    }
}
