/*
 * Holds the start-screen buttons. Each navigation button stops the music, plays the click sound
 * and loads a scene through ShowLoading. ToGuideButton first records which guide to open, Set
 * opens the settings panel, and Quit exits the application.
 */
using UnityEngine;

public class 开始场景管理器 : MonoBehaviour
{
    public 设置面板 SetPanel;
    public void EnterGame()
    {
        Singleton<AudioManager>.Instance.StopBGM();
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.点击按钮);
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.开门);
        StartCoroutine(Singleton<PlayerManager>.Instance.ShowLoading("地图"));
    }
    public void ToGuideButton(bool akumaOrCharGuide)
    {
        // 图鉴管理器.Init reads this flag: true builds the Akuma guide, and false builds the character
        // guide.
        Singleton<PlayerManager>.Instance.akumaOrCharGuide = akumaOrCharGuide;
        Singleton<AudioManager>.Instance.StopBGM();
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.点击按钮);
        StartCoroutine(Singleton<PlayerManager>.Instance.ShowLoading("图鉴"));
    }
    public void ToTutorialButton()
    {
        Singleton<AudioManager>.Instance.StopBGM();
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.点击按钮);
        StartCoroutine(Singleton<PlayerManager>.Instance.ShowLoading("教程"));
    }
    private void Awake()
    {
        // The settings panel starts hidden and is opened only through Set.
        SetPanel.gameObject.SetActive(false);
    }
    public void Set()
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.点击按钮);
        SetPanel.ShowESC();
    }
    public void Quit()
    {
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }
}
