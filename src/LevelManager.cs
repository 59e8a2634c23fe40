/*
 * Runs a level from scene load to exit. When the 关卡 scene loads, it finds the level entry from
 * GameManager.CurrLVID and resets the wave, score, player resources and UI. It then builds the
 * grid and background, places the traveller, and starts a coroutine that shows the cards, enemy
 * preview and any abyss screens before the camera moves. From then on, assigning CurrLVState
 * drives the flow: the setter does each state's general step, then ModeState adds the BOSS,
 * wind-walk and Spiral Abyss extras. Other code hooks in through the level-over and victory
 * delegates, which are cleared on Out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

/// <summary>
/// 关卡管理器：进入关卡场景时按 GameManager.CurrLVID 准备关卡（网格、背景、魔物预览、旅行者、界面），
/// 之后由关卡状态的切换推动流程；关卡结束、胜利时要执行的委托
/// </summary>
public class LevelManager : Singleton<LevelManager>
{
    public LevelInfoItem levelInfoItem;
    public int currLevelId;
    public string currLevelName;
    //当前波次
    public int currWave;
    //深境螺旋得分（计分器显示）
    public int Score
    {
        get { return score; }
        // Every assignment, including the reset to 0, updates the score display.
        set
        {
            score = value;
            UIManager.Instance.score.Set(score);
        }
    }
    private int score;
    //Boss阶段
    public int BossStage;
    //地脉镇石的最大完整度
    public int MaxCompleteness = 3;
    //开局原石
    public int StartPrimogemNum = 150;
    //元素爆发能量上限（每关从0开始积攒）
    public float MaxChargeValue = 100;
    //开战后第一波魔物到来前的时间
    public float FirstWaveTime = 10f;

    private int completeness;
    private LevelState currLVState;
    private UnityAction LevelOverAction;
    private UnityAction VictoryAction;

    //地脉镇石完整度
    public int Completeness
    {
        get
        {
            return completeness;
        }
        set
        {
            completeness = value;
            UIManager.Instance.UpdateMonolithCompleteness(completeness, MaxCompleteness);
            // Only counts as a loss during Fight; reaching 0 in any other state just updates the
            // display. For example, dropping from 3 to 0 during Fight switches to Defeat.
            if (completeness <= 0 && currLVState == LevelState.Fight)
            {
                CurrLVState = LevelState.Defeat;
            }
        }
    }

    public LevelState CurrLVState
    {
        get
        {
            return currLVState;
        }
        set
        {
            //胜利后不再判负
            if (value == LevelState.Defeat && currLVState == LevelState.Victory)
            {
                return;
            }
            // The new state is stored before its actions run, and ModeState runs after them. There
            // is no equality check, so setting the same state again repeats its actions.
            currLVState = value;
            switch (value)
            {
                case LevelState.MoveToLeft:
                    // 队伍已定：收起队伍配置面板，移除魔物预览
                    UIManager.Instance.TeamConfPanel.Show(false);
                    魔物管理器.Instance.ClearAkuma();
                    break;
                case LevelState.Prepare:
                    UIManager.Instance.CardPanel_MonolithCompleteness_LVInfoPanel(true);
                    UIManager.Instance.StartButton.gameObject.SetActive(true);
                    break;
                case LevelState.Fight:
                    // BOSS关的魔物由风魔龙召唤
                    if (!levelInfoItem.Mode.Contains("BOSS"))
                        魔物刷新管理器.Instance.StartCoroutine(魔物刷新管理器.Instance.StartCreateAkuma(FirstWaveTime));
                    break;
                case LevelState.Victory:
                    // Victory listeners run before progress is saved and before the chest or
                    // victory panel appears.
                    VictoryAction?.Invoke();
                    Victory();
                    break;
                case LevelState.Defeat:
                    Defeat();
                    break;
                case LevelState.Out:
                    // 离开关卡：清理子弹、特效、原石等，并清空本关登记的委托
                    LevelOverAction?.Invoke();
                    // Both delegates are emptied, so listeners must be added again for each level.
                    LevelOverAction = null;
                    VictoryAction = null;
                    break;
            }
            ModeState(value);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        if (Instance != this)
        {
            return;
        }
        // The handler is added only once, and every later scene load goes through OnSceneLoaded.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Runs on every scene load, including non-level scenes, and stops coroutines such as a
        // running ShowLevel.
        StopAllCoroutines();
        if (scene.name != "关卡")
        {
            return;
        }
        GameManager game = Singleton<GameManager>.Instance;
        // Find gives null if no entry has CurrLVID, and the next line then throws.
        levelInfoItem = game.LevelInfo.LevelInfoList.Find(p => p.Id == game.CurrLVID);
        currLevelId = levelInfoItem.Id;
        currLevelName = levelInfoItem.Name;
        currWave = 0;
        Score = 0;
        BossStage = 0;
        // Must come after levelInfoItem is set, because ModeState reads its Mode.
        CurrLVState = LevelState.MoveToRight;

        PlayerManager player = Singleton<PlayerManager>.Instance;
        player.mode = levelInfoItem.Mode;
        player.NewCards = new List<int>();
        player.TimeSpeed = 1;
        player.PrimogemNum = StartPrimogemNum;
        player.maxChargeValue = MaxChargeValue;
        player.ChargingValue = 0;

        UIManager ui = UIManager.Instance;
        ui.CardPanel_MonolithCompleteness_LVInfoPanel(false);
        ui.StartButton.gameObject.SetActive(false);
        // Restored to full while the state is MoveToRight, so this can't trigger Defeat; it also
        // refreshes the completeness display.
        Completeness = MaxCompleteness;
        ui.UpdateMoraNum();
        ui.LVInfoPanel.UpdateLevelNameText(currLevelName);
        ui.LVInfoPanel.UpdateWaveNumText(currWave, levelInfoItem.WaveNum);
        ui.LVInfoPanel.UpdateDifficultyText(player.difficulty);

        网格管理器.Instance.CreateGridsBaseColl(currLevelName, levelInfoItem.GridAlpha);
        背景管理器.Instance.LoadBackground(currLevelName);

        // 旅行者站在场景中摆放位置所在的格子上
        旅行者 travller = GameObject.Find("荧").GetComponent<旅行者>();
        // The grid must already be built, because the traveller is bound to the grid under its
        // placed position.
        travller.InitForPlace(网格管理器.Instance.GetGridByWorldPos(travller.transform.position));
        角色管理器.Instance.travller = travller;

        ui.ShowPlace_LevelName(levelInfoItem.PlaceName);
        Singleton<BGMManager>.Instance.PlayBGMInFighting(1);
        StartCoroutine(ShowLevel());
    }

    /// <summary>
    /// 等场景中各物体的 Start 运行后（魔物刷新管理器据 currLevelId 读出魔物种类，队伍配置面板建好卡槽），
    /// 摆出可选卡片与魔物预览，镜头右移
    /// </summary>
    private IEnumerator ShowLevel()
    {
        yield return null;
        UIManager.Instance.TeamConfPanel.UpdateCards();
        魔物刷新管理器.Instance.UpdateAkumaShow();
        // Waits until any abyss or buff screen is closed; for other levels it finishes at once.
        yield return ModeScreens();
        镜头管理器.Instance.StartMove();
    }

    /// <summary>
    /// 胜利：记入通关进度（绝境模式带*）并存档；首次通关且关卡有奖励时出现宝箱（打开后显示胜利面板），否则直接显示胜利面板。
    /// 深境螺旋另有结算
    /// </summary>
    private void Victory()
    {
        if (currLevelName.Contains("深境螺旋"))
        {
            return;
        }
        BagManager bag = Singleton<BagManager>.Instance;
        GameConf conf = Singleton<GameManager>.Instance.GameConf;
        // A clear counts as first only if neither the plain name nor the starred name is recorded,
        // so clearing in normal mode and then in challenge mode gives only one chest.
        bool firstClear = !bag.currLevel.Contains(currLevelName) && !bag.currLevel.Contains(currLevelName + "*");
        // In challenge mode the name is stored with a *, so a level can end up listed both ways.
        bag.AddLevel(Singleton<PlayerManager>.Instance.challengeMode ? currLevelName + "*" : currLevelName);
        bag.SaveByJson();
        Singleton<AudioManager>.Instance.PlayEFAudio(conf.胜利);
        if (firstClear && !string.IsNullOrEmpty(levelInfoItem.RewardName))
        {
            Singleton<AudioManager>.Instance.PlayEFAudio(conf.宝箱出现);
            // The chest is placed at the camera's current x, with y 0.
            Instantiate(conf.宝箱).transform.position = new Vector3(Camera.main.transform.position.x, 0);
        }
        else
        {
            UIManager.Instance.VictoryPanel.Show();
        }
    }

    /// <summary>
    /// 失败：地脉镇石被摧毁或旅行者战败，显示失败面板（淡入后时间停止）
    /// </summary>
    private void Defeat()
    {
        // Skips a repeated defeat while the defeat panel is already showing.
        if (UIManager.Instance.DefeatedPanel.gameObject.activeSelf)
        {
            return;
        }
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.失败);
        UIManager.Instance.DefeatedPanel.Defeated();
    }

    /// <summary>
    /// 镜头右移前：无尽入口（Id 1000）先显示深境螺旋界面，选了无尽模式（界面收起）才继续；
    /// 深境螺旋的每一间先选一个Buff，确认后（选择Buff面板收起）才继续
    /// </summary>
    private IEnumerator ModeScreens()
    {
        GameObject screen = null;
        if (currLevelId == 1000)
        {
            UIManager.Instance.SpiralAbyssPanel.Show(true);
            screen = UIManager.Instance.SpiralAbyssPanel.gameObject;
        }
        else if (currLevelName.Contains("深境螺旋"))
        {
            UIManager.Instance.ChooseBuffPanel.Show(true);
            screen = UIManager.Instance.ChooseBuffPanel.gameObject;
        }
        // With no screen the loop exits at once; otherwise it checks each frame until the panel's
        // object is deactivated.
        while (screen != null && screen.activeSelf)
        {
            yield return null;
        }
    }

    /// <summary>
    /// 各模式随关卡状态要做的事：准备时Buff的开局效果，BOSS关风魔龙入场（入场动画结束时开战）；
    /// 开战时御风而行落下风种子，深境螺旋显示分数并开始倒计时（到0时胜利），无尽模式开始正计时；
    /// 深境螺旋胜利时结束战斗并结算；结束时停止计时
    /// </summary>
    private void ModeState(LevelState state)
    {
        string mode = levelInfoItem.Mode;
        UIManager ui = UIManager.Instance;
        switch (state)
        {
            case LevelState.Prepare:
                Buff管理器.Instance.OnPrepare();
                if (mode.Contains("BOSS"))
                {
                    // The dragon is spawned in Prepare, because the Fight case starts no wave
                    // coroutine on BOSS levels.
                    魔物刷新管理器.Instance.CreateAkuma("风魔龙", false, 2, Vector2.zero);
                    GameObject.Find("风魔龙").GetComponent<Animator>().Play("风魔龙入场");
                }
                break;
            case LevelState.Fight:
                if (mode.Contains("BOSS"))
                {
                    ui.StartButton.gameObject.SetActive(false);
                }
                if (mode.Contains("御风而行"))
                {
                    场地机关管理器.Instance.MiniGame_WindWalk();
                }
                // Spiral Abyss rooms count down with the score shown; the endless entry with Id
                // 1000 counts up with the score hidden.
                bool abyss = currLevelName.Contains("深境螺旋");
                if (abyss || currLevelId == 1000)
                {
                    ui.timer.gameObject.SetActive(true);
                    ui.timer.SwitchToCountdown(abyss);
                    ui.score.gameObject.SetActive(abyss);
                }
                break;
            case LevelState.Victory:
            case LevelState.Defeat:
                ui.timer.PauseTimer();
                if (state == LevelState.Victory && currLevelName.Contains("深境螺旋"))
                {
                    //本间战斗到此结束：停止刷怪，清除场上的魔物
                    魔物刷新管理器.Instance.StopAllCoroutines();
                    魔物管理器.Instance.ClearAkuma();
                    ui.SpiralAbyssVictoryPanel.Show();
                }
                break;
        }
    }

    // 添加关卡结束监听器
    public void AddLevelOverActionLins(UnityAction action)
    {
        // The same action added twice runs twice, and all actions are dropped on Out.
        LevelOverAction += action;
    }

    // 移除关卡结束监听器
    public void RemoveLevelOverActionLins(UnityAction action)
    {
        LevelOverAction -= action;
    }

    // 添加关卡胜利监听器
    public void AddVictoryActionLins(UnityAction action)
    {
        // Has no remove counterpart, so victory listeners are cleared only when the state becomes
        // Out.
        VictoryAction += action;
    }
}
