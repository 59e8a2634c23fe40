/*
 * Holds one reward row's star count text, reward text and completed marker.
 */
using TMPro;
using UnityEngine;

public class 深境螺旋奖励条目 : MonoBehaviour
{
    public TextMeshProUGUI StarNumText;
    public TextMeshProUGUI RewardText;
    public GameObject completed;
}
