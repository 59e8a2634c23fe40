/*
 * Card click handler: plays the click sound and, while the choose-buff panel is open, records this
 * card's Name text as the current choice and shows it.
 */
using TMPro;
using UnityEngine;

public class Buff卡片 : MonoBehaviour
{
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Introduction;
    public void SetCard()
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.点击按钮, 1f);
        // When the panel is not active in the hierarchy, the click only plays the sound.
        if (UIManager.Instance.ChooseBuffPanel.gameObject.activeInHierarchy)
        {
            UIManager.Instance.ChooseBuffPanel.currBuff = Name.text;
            UIManager.Instance.ChooseBuffPanel.currBuffText.text = "当前选择：" + Name.text;
        }
    }

}
