/*
 * Clicking the chest plays the open sound, passes the current level's reward name to the reward
 * panel, then destroys the chest so it can only be opened once.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class 宝箱 : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.打开宝箱, 1f);
        UIManager.Instance.RewardPanel.BeforeShow(Singleton<LevelManager>.Instance.levelInfoItem.RewardName);
        Destroy(this.gameObject);
    }


    void Start()
    {

    }
}
