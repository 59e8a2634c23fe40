/*
 * Acts as the HUD and panel hub for the level scene. Awake sets the static Instance and hides
 * every panel. The helpers show or update counters, the card bar or conveyor belt, the monolith
 * text, tutorials and floating place names, and ShowWarning and ShowTips are coroutines the caller
 * must start. Most button handlers stop the music, play the click sound, reset Time.timeScale to
 * 1, set the level state to Out and start PlayerManager.ShowLoading with a target scene.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.SceneManagement;
using GameLogic.Hall;
using UIFrameWork;

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// This is not a Singleton&lt;T&gt;, so each UIManager's Awake overwrites Instance and nothing
    /// keeps it across scene loads.
    /// </summary>
    public static UIManager Instance;
    public TextMeshProUGUI PrimogemNumText;
    public TextMeshProUGUI MoraNumText;
    public 卡片栏 CardBar;
    public 传送带 ConveyerBelt;
    public 深境螺旋界面 SpiralAbyssPanel;
    public 队伍配置面板 TeamConfPanel;
    public 关卡信息面板 LVInfoPanel;
    public 设置面板 SetPanel;
    public 失败面板 DefeatedPanel;
    public 胜利面板 VictoryPanel;
    public 深境螺旋结算面板 SpiralAbyssVictoryPanel;
    public 选择Buff面板 ChooseBuffPanel;
    public 奖励面板 RewardPanel;
    public 教程面板 TutorialPanel;
    public 派蒙撤退按钮 PaimonRetreat;
    public 元素爆发图标 ElementalBurstIcon;
    public TextMeshProUGUI MonolithCompletenessText;
    public Image Warning;
    public Image Tips;
    public GameObject Speed2;
    public GameObject Places_LevelName;
    public Button StartButton;
    public 角色卡片 currCard;
    /// <summary>
    /// Assigning a card first clears WantPlace on the previous card, even when the same card is
    /// assigned again. Writing the public currCard field directly skips this step.
    /// </summary>
    public 角色卡片 CurrCard
    {
        get { return currCard; }
        set
        {
            if (currCard != null) { currCard.WantPlace = false; }
            currCard = value;
        }
    }
    public Timer timer;
    public 计分器 score;
    public bool noCDMode = false;
    bool TipsIsShowing;
    int tipsCount; // 已显示的提示数，较早的提示到时不再隐藏较新的

    private void Awake()
    {
        Instance = this;
        SpiralAbyssPanel.gameObject.SetActive(false);
        LVInfoPanel.gameObject.SetActive(false);
        SetPanel.gameObject.SetActive(false);
        DefeatedPanel.gameObject.SetActive(false);
        VictoryPanel.gameObject.SetActive(false);
        SpiralAbyssVictoryPanel.gameObject.SetActive(false);
        ChooseBuffPanel.gameObject.SetActive(false);
        RewardPanel.gameObject.SetActive(false);
        TutorialPanel.gameObject.SetActive(false);
        MonolithCompletenessText.gameObject.SetActive(false);
        Warning.gameObject.SetActive(false);
        Tips.gameObject.SetActive(false);
        Speed2.SetActive(false);
    }

    //更新原石显示
    public void UpdatePrimogemNum(int num)
    {
        PrimogemNumText.text = num.ToString();
    }

    public void UpdateMoraNum()
    {
        MoraNumText.text = Singleton<BagManager>.Instance.MoraNum.Value.ToString();
    }
    public void CardPanel_MonolithCompleteness_LVInfoPanel(bool isShow)
    {
        // In conveyor-belt modes the belt follows isShow and the card bar stays hidden; in other
        // modes only the card bar follows isShow and the belt is left unchanged.
        if (Singleton<PlayerManager>.Instance.mode.Contains("传送带"))
        {
            ConveyerBelt.Show(isShow);
            CardBar.Show(false);
        }
        else
        {
            CardBar.Show(isShow);
        }
        MonolithCompletenessText.gameObject.SetActive(isShow);
        if (isShow)
        {
            // Places the text at the world position of the object named "地脉镇石" and then moves it
            // 45 local units up. That object must exist when isShow is true.
            MonolithCompletenessText.transform.position = GameObject.Find("地脉镇石").transform.position;
            MonolithCompletenessText.transform.localPosition += new Vector3(0, 45);
        }
        // In BOSS modes the level info panel keeps whatever visibility it had.
        if (!Singleton<PlayerManager>.Instance.mode.Contains("BOSS"))
        {
            LVInfoPanel.gameObject.SetActive(isShow);
        }
        // The burst icon appears only while the HUD is shown and "1-3" is in BagManager.currLevel;
        // in every other case it is hidden.
        if (isShow && Singleton<BagManager>.Instance.currLevel.Contains("1-3"))
        {
            ElementalBurstIcon.gameObject.SetActive(true);
        }
        else
        {
            ElementalBurstIcon.gameObject.SetActive(false);
        }
    }
    public void UpdateMonolithCompleteness(int completeness, int maxCompleteness)
    {
        // For example, 3 and 10 display as "3 / 10".
        MonolithCompletenessText.text = $"{completeness} / {maxCompleteness}";
    }


    /// <summary>
    /// WaitForSeconds uses scaled time, so at double speed the warning lasts half as long in real
    /// time, and while timeScale is 0 it stays up.
    /// </summary>
    public IEnumerator ShowWarning(string Text, float Time)
    {
        Warning.transform.Find("Text").GetComponent<TextMeshProUGUI>().text = Text;
        Warning.gameObject.SetActive(true);
        yield return new WaitForSeconds(Time);
        Warning.gameObject.SetActive(false);
    }

    public IEnumerator ShowTips(string Text, float Time = 2f, float posY = -100, bool breakLast = true)
    {
        // Tips appear only in the "关卡" scene; in any other scene the coroutine ends at once.
        if (SceneManager.GetActiveScene().name != "关卡")
        {
            yield break;
        }
        // If a tip is already showing and breakLast is false, the new tip is dropped rather than
        // queued.
        if (!TipsIsShowing || breakLast)
        {
            TipsIsShowing = true;
            // Each tip takes a ticket number. For example, tip A gets 1 and tip B, shown a second
            // later, gets 2; when A's wait ends it sees 1 ≠ 2 and leaves B on screen.
            int tipsNum = ++tipsCount;
            Tips.transform.Find("Text").GetComponent<TextMeshProUGUI>().text = Text;
            Tips.transform.localPosition = new Vector3(Tips.transform.localPosition.x, posY);
            Tips.gameObject.SetActive(true);
            yield return new WaitForSeconds(Time);
            // The null check covers the Tips image being destroyed during the wait, such as on a
            // scene change.
            if (Tips == null || tipsNum != tipsCount)
            {
                yield break;
            }
            Tips.gameObject.SetActive(false);
            TipsIsShowing = false;
        }
    }

    public void ShowTutorialEntries(string name)
    {
        // Each tutorial is shown only once, because its name is recorded in BagManager before the
        // entry is created. Names that are not in TutorialInfoList are neither shown nor recorded.
        if (!Singleton<BagManager>.Instance.currTutorial.Contains(name))
        {
            foreach (TutorialInfoItem item in Singleton<GameManager>.Instance.TutorialInfo.TutorialInfoList)
            {
                if (item.Name == name)
                {
                    Singleton<BagManager>.Instance.AddTutorial(name);
                    GameObject tutorial = Instantiate(Singleton<GameManager>.Instance.GameConf.教程条目, transform);
                    tutorial.GetComponent<教程条目>().Init(name);
                    return;
                }
            }
        }
    }

    public void ShowPlace_LevelName(string str)
    {
        // Each call creates a new copy of the Places_LevelName template under this canvas.
        GameObject showText = Instantiate(Places_LevelName, transform);
        showText.GetComponent<关卡地点跳字>().Show(str);
    }
    //设置元素爆发图标进度
    public void SetElementalBurstIcon(int value)
    {
        ElementalBurstIcon.UpdateValue(value);
    }
    //绑定在 开始游戏按钮 上
    public void StartUpdateAkumaButton()
    {
        // The start button hides itself, clears noCDMode and enters Fight, the only state in which
        // ChangeTimeSpeed works.
        StartButton.gameObject.SetActive(false);
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.点击按钮);
        noCDMode = false;
        Singleton<LevelManager>.Instance.CurrLVState = LevelState.Fight;

    }

    public void ReturnToStartButton()
    {
        Singleton<AudioManager>.Instance.StopBGM();
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.点击按钮);
        // Resets a pause or speed-up before leaving so the loading and next scenes run at normal
        // speed.
        Time.timeScale = 1;
        Singleton<LevelManager>.Instance.CurrLVState = LevelState.Out;
        StartCoroutine(Singleton<PlayerManager>.Instance.ShowLoading("开始界面"));
    }
    //绑定在 地图按钮 上
    public void ReturnToMapButton()
    {
        Singleton<AudioManager>.Instance.StopBGM();
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.点击按钮);
        Time.timeScale = 1;
        Singleton<LevelManager>.Instance.CurrLVState = LevelState.Out;
        // Loads the same start scene as ReturnToStartButton, but first tells the hall logic to
        // open the map.
        World.GetLogicCtrl<HallLogicCtrl>().NeedOpenMap();
        StartCoroutine(Singleton<PlayerManager>.Instance.ShowLoading("开始界面"));
    }
    //绑定在 图鉴按钮 上
    public void ToGuideButton()
    {
        Singleton<AudioManager>.Instance.StopBGM();
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.点击按钮);
        Time.timeScale = 1;
        Singleton<LevelManager>.Instance.CurrLVState = LevelState.Out;
        StartCoroutine(Singleton<PlayerManager>.Instance.ShowLoading("图鉴"));
    }
    //绑定在 重玩按钮 上
    public void RePlayButton()
    {
        Singleton<AudioManager>.Instance.StopBGM();
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.点击按钮);
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.传送);
        Time.timeScale = 1;
        Singleton<LevelManager>.Instance.CurrLVState = LevelState.Out;
        // A replay keeps the current level id and fetches its background sprite for the loading
        // screen.
        Sprite sp = Singleton<BackgroundManager>.Instance.GetSpriteByLVID(Singleton<GameManager>.Instance.CurrLVID);
        StartCoroutine(Singleton<PlayerManager>.Instance.ShowLoading("关卡", sp));
    }
    //绑定在 下一关按钮 上
    public void NextLevelButton()
    {
        Singleton<AudioManager>.Instance.StopBGM();
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.点击按钮);
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.传送);
        Time.timeScale = 1;
        // NextLevelButton also resets TimeSpeed to 1.
        Singleton<PlayerManager>.Instance.TimeSpeed = 1;
        Singleton<LevelManager>.Instance.CurrLVState = LevelState.Out;
        // The next level is taken to be the current id plus one.
        Singleton<GameManager>.Instance.CurrLVID++;
        Sprite sp = Singleton<BackgroundManager>.Instance.GetSpriteByLVID(Singleton<GameManager>.Instance.CurrLVID);
        StartCoroutine(Singleton<PlayerManager>.Instance.ShowLoading("关卡", sp));
    }
}
