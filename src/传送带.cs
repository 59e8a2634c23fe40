using System.Collections;
using UnityEngine;

/// <summary>
/// 传送带模式的卡牌来源
/// </summary>
public class 传送带 : MonoBehaviour
{
    public void Show(bool isShow)
    {
        gameObject.SetActive(isShow);
    }

    /// <summary>
    /// 在传送带上生成num张id号角色的卡牌
    /// </summary>
    public IEnumerator CreateCards(int num, int id)
    {
        yield break;
    }
}
