/*
 * Counts how many of the three score thresholds the chamber's score meets. It then rebuilds the
 * reward rows, pays MoraPerStar per star, records the level as cleared when there is at least one
 * star, and saves. The next button appears only with a star and when a level with Id + 1 exists.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// 深境螺旋结算面板：本间得分达到关卡的 Score_1Star、Score_2Star、Score_3Star 各得一星；
/// 列出每颗星的奖励（深境螺旋奖励条目，达到的标为完成）并发放摩拉；得到星即通过本间（记入进度），
/// 可前往下一间（第3间之后是下一层）
/// </summary>
public class 深境螺旋结算面板 : MonoBehaviour
{
    public TextMeshProUGUI ScoreText;
    public TextMeshProUGUI StarText;
    //奖励条目的父物体
    public GameObject Group;
    public GameObject NextLevelButton;
    //每颗星奖励的摩拉
    public int MoraPerStar = 100;

    public void Show()
    {
        LevelInfoItem level = Singleton<LevelManager>.Instance.levelInfoItem;
        int score = Singleton<LevelManager>.Instance.Score;
        int[] needs = { level.Score_1Star, level.Score_2Star, level.Score_3Star };
        int stars = 0;
        // Each threshold is checked on its own, so stars counts the thresholds met. Example: with
        // needs 100, 300 and 200 and a score of 250, the result is two stars.
        foreach (int need in needs)
        {
            if (score >= need)
            {
                stars++;
            }
        }
        gameObject.SetActive(true);
        ScoreText.text = "本间得分：" + score;
        StarText.text = new string('★', stars) + new string('☆', 3 - stars);
        foreach (Transform row in Group.transform)
        {
            // Unity defers Destroy to the end of the frame, so the old rows are still under Group
            // while the new ones are added.
            Destroy(row.gameObject);
        }
        for (int i = 0; i < needs.Length; i++)
        {
            深境螺旋奖励条目 row = Instantiate(Singleton<GameManager>.Instance.GameConf.深境螺旋奖励条目, Group.transform).GetComponent<深境螺旋奖励条目>();
            row.StarNumText.text = string.Format("{0}星（{1}分）", i + 1, needs[i]);
            row.RewardText.text = "摩拉×" + MoraPerStar;
            row.completed.SetActive(i < stars);
        }
        BagManager bag = Singleton<BagManager>.Instance;
        // Mora is paid on every Show, including repeat clears of the same chamber.
        bag.MoraNum.Value += stars * MoraPerStar;
        if (stars > 0)
        {
            bag.AddLevel(level.Name);
        }
        bag.SaveByJson();
        UIManager.Instance.UpdateMoraNum();
        NextLevelButton.SetActive(stars > 0 && Singleton<GameManager>.Instance.LevelInfo.LevelInfoList.Exists(p => p.Id == level.Id + 1));
    }
}
