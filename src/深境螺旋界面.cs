/*
 * Show enables floor 1 and every floor whose previous floor's third chamber is in the saved
 * cleared levels. EnterFloor sets the level state to Out and starts the level named after chamber
 * 1 of the chosen floor.
 */
using UnityEngine;

/// <summary>
/// 深境螺旋界面：从地图的无尽入口（Id 1000）进入关卡时先显示。每层一个按钮（名为"深境螺旋F"），
/// 第1层与上一层第3间已通过的层可选，点击进入该层第1间；选择无尽模式则收起界面，继续本关
/// </summary>
public class 深境螺旋界面 : MonoBehaviour
{
    //各层按钮的父物体
    public GameObject Group;

    public void Show(bool isShow)
    {
        gameObject.SetActive(isShow);
        if (!isShow)
        {
            return;
        }
        foreach (Transform floor in Group.transform)
        {
            // Example: a button named 深境螺旋3 is shown once 深境螺旋2-3 has been cleared.
            int num = int.Parse(floor.name.Substring("深境螺旋".Length));
            floor.gameObject.SetActive(num == 1 || Singleton<BagManager>.Instance.currLevel.Contains(string.Format("深境螺旋{0}-3", num - 1)));
        }
    }

    /// <summary>
    /// 进入第floor层第1间
    /// </summary>
    public void EnterFloor(int floor)
    {
        Singleton<LevelManager>.Instance.CurrLVState = LevelState.Out;
        地图场景管理器.StartLV(Singleton<GameManager>.Instance.LevelInfo.LevelInfoList.Find(p => p.Name == string.Format("深境螺旋{0}-1", floor)).Id);
    }
}
