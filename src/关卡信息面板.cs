/*
 * Updates the level info panel's texts: the level name, a wave counter and a difficulty label. The
 * label comes from the difficulty value, and later checks can override it.
 */
using TMPro;
using UnityEngine;

public class 关卡信息面板 : MonoBehaviour
{
    public TextMeshProUGUI levelNumText;
    public TextMeshProUGUI waveNumText;
    public TextMeshProUGUI difficulty;
    public void UpdateLevelNameText(string levelName)
    {
        levelNumText.text = levelName;
    }
    public void UpdateWaveNumText(int currWave, int waveNum)
    {
        // For example, wave 3 of 10 shows as "3 / 10".
        waveNumText.text = string.Format("{0} / {1}", currWave, waveNum);
    }
    public void UpdateDifficultyText(float difficultyValue)
    {
        // A float switch matches exact values only, so only 1, 2.5 and 4 set a label; any other
        // value keeps the previous text.
        switch (difficultyValue)
        {
            case 1:
                difficulty.text = "简单";
                break;
            case 2.5f:
                difficulty.text = "普通";
                break;
            case 4:
                difficulty.text = "困难";
                break;
            default:
                break;
        }
        // Challenge mode replaces the label from the switch, and a current level name containing
        // "深境螺旋" then clears it, so that last check wins over both.
        if (Singleton<PlayerManager>.Instance.challengeMode)
        {
            difficulty.text = "绝境";
        }
        if (Singleton<LevelManager>.Instance.currLevelName.Contains("深境螺旋"))
        {
            difficulty.text = "";
        }


    }
}
