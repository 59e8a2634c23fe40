using UnityEngine;

/// <summary>
/// 宝箱奖励面板
/// </summary>
public class 奖励面板 : MonoBehaviour
{
    /// <summary>
    /// 显示关卡奖励
    /// </summary>
    public void BeforeShow(string rewardName)
    {
        gameObject.SetActive(true);
    }
}
