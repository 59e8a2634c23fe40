/*
 * Builds the level map. Init shows every cleared place with a completion logo, reveals one more
 * place past the last cleared one and hides the rest, and gives each place's button a click
 * handler that calls StartLV with the level id matched by the place's name. StartLV stops the
 * music, plays the sounds, resets the time scale, stores the level id and loads the level scene
 * with that level's background.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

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
    /// <summary>
    /// 显示已通关的地点（标上完成标志）和下一个地点，点击地点进入以它命名的关卡
    /// </summary>
    public void Init()
    {
        List<string> cleared = Singleton<BagManager>.Instance.currLevel;
        // open is one past the last cleared place in list order. For example, with places A, B, C,
        // D and A and B cleared, the last index is 1, so open is 2 and A to C are shown; with
        // nothing cleared, open is 0 and only the first place is shown.
        int open = places.FindLastIndex(p => cleared.Contains(p.name)) + 1;
        for (int i = 0; i < places.Count; i++)
        {
            places[i].gameObject.SetActive(i <= open);
            if (cleared.Contains(places[i].name))
            {
                Instantiate(completeLogo, places[i]);
            }
            // Each place's GameObject name must match a Name in LevelInfoList.
            int id = Singleton<GameManager>.Instance.LevelInfo.LevelInfoList.Find(p => p.Name == places[i].name).Id;
            // id is a fresh local on each iteration, so every listener keeps its own level id.
            places[i].GetComponent<Button>().onClick.AddListener(() => StartLV(id));
        }
    }
    public static void StartLV(int levelID)
    {
        Singleton<AudioManager>.Instance.StopBGM();
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.点击按钮);
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.传送);
        Time.timeScale = 1;
        Singleton<GameManager>.Instance.CurrLVID = levelID;
        Sprite sp = Singleton<BackgroundManager>.Instance.GetSpriteByLVID(Singleton<GameManager>.Instance.CurrLVID);
        // The loading coroutine runs on GameManager, so this static method does not need a live
        // map-scene object.
        Singleton<GameManager>.Instance.StartCoroutine(Singleton<PlayerManager>.Instance.ShowLoading("关卡", sp));
    }
    public void ReturnToStartButton()
    {
        Singleton<AudioManager>.Instance.StopBGM();
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.点击按钮);
        StartCoroutine(Singleton<PlayerManager>.Instance.ShowLoading("开始界面"));
    }
}
