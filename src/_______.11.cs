using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class 地图场景管理器 : MonoBehaviour
{
    public static 地图场景管理器 Instance;// 单例

    public GameObject completeLogo;
    public List<Transform> places;

    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        Init();
    }
    public void Init()
    {
    }
    public static void StartLV(int levelID)
    {
        Singleton<AudioManager>.Instance.StopBGM();
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.点击按钮);
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.传送);
        Time.timeScale = 1;
        Singleton<GameManager>.Instance.CurrLVID = levelID;
        Sprite sp = Singleton<BackgroundManager>.Instance.GetSpriteByLVID(Singleton<GameManager>.Instance.CurrLVID);
        Singleton<GameManager>.Instance.StartCoroutine(Singleton<PlayerManager>.Instance.ShowLoading("关卡", sp));
    }
    public void ReturnToStartButton()
    {
        Singleton<AudioManager>.Instance.StopBGM();
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.点击按钮);
        StartCoroutine(Singleton<PlayerManager>.Instance.ShowLoading("开始界面"));
    }
}
