/*
 * Writes the cleared level's name, marked in challenge mode, into the panel text and then shows
 * the panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 胜利面板：显示通关的关卡，按钮（Inspector 绑定到 UIManager）进入下一关、重玩或返回地图
/// </summary>
public class 胜利面板 : MonoBehaviour
{
    public TextMeshProUGUI text;
    public Button NextLevelButton;

    /// <summary>
    /// 显示面板；没有下一关时隐藏下一关按钮
    /// </summary>
    public void Show()
    {
        GameManager game = Singleton<GameManager>.Instance;
        string mode = Singleton<PlayerManager>.Instance.challengeMode ? "（绝境模式）" : "";
        text.text = Singleton<LevelManager>.Instance.currLevelName + mode + " 挑战成功";
        int next = game.CurrLVID + 1;
        // For example, after clearing level id 5 the button shows only if an entry with id 6
        // exists.
        NextLevelButton.gameObject.SetActive(game.LevelInfo.LevelInfoList.Exists(p => p.Id == next));
        gameObject.SetActive(true);
    }
}
