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
    //深境螺旋得分
    public int Score;
    //Boss阶段
    public int BossStage;
    //地脉镇石的最大完整度
    public int MaxCompleteness = 3;
    //开局原石
    public int StartPrimogemNum = 150;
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
            currLVState = value;
            switch (value)
            {
                case LevelState.MoveToLeft:
                    // 队伍已定：收起队伍配置面板，移除魔物预览
                    UIManager.Instance.TeamConfPanel.Show(false);
                    魔物管理器.Instance.ClearAkuma();
                    break;
                case LevelState.Prepare:
                    UIManager.Instance.CardPanel_MonolithCompletness_LVInfoPanel(true);
                    UIManager.Instance.StartButton.gameObject.SetActive(true);
                    break;
                case LevelState.Fight:
                    魔物刷新管理器.Instance.StartCoroutine(魔物刷新管理器.Instance.StartCreateAkuma(FirstWaveTime));
                    break;
                case LevelState.Victory:
                    VictoryAction?.Invoke();
                    break;
                case LevelState.Out:
                    // 离开关卡：清理子弹、特效、原石等，并清空本关登记的委托
                    LevelOverAction?.Invoke();
                    LevelOverAction = null;
                    VictoryAction = null;
                    break;
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();
        if (Instance != this)
        {
            return;
        }
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name != "关卡")
        {
            return;
        }
        GameManager game = Singleton<GameManager>.Instance;
        levelInfoItem = game.LevelInfo.LevelInfoList.Find(p => p.Id == game.CurrLVID);
        currLevelId = levelInfoItem.Id;
        currLevelName = levelInfoItem.Name;
        currWave = 0;
        Score = 0;
        BossStage = 0;
        CurrLVState = LevelState.MoveToRight;

        PlayerManager player = Singleton<PlayerManager>.Instance;
        player.mode = levelInfoItem.Mode;
        player.NewCards = new List<int>();
        player.TimeSpeed = 1;
        player.PrimogemNum = StartPrimogemNum;

        UIManager ui = UIManager.Instance;
        ui.CardPanel_MonolithCompletness_LVInfoPanel(false);
        ui.StartButton.gameObject.SetActive(false);
        Completeness = MaxCompleteness;
        ui.UpdateMoraNum();
        ui.LVInfoPanel.UpdateLevelNameText(currLevelName);
        ui.LVInfoPanel.UpdateWaveNumText(currWave, levelInfoItem.WaveNum);
        ui.LVInfoPanel.UpdateDifficultyText(player.difficulty);

        网格管理器.Instance.CreateGridsBaseColl(currLevelName, levelInfoItem.GridAlpha);
        背景管理器.Instance.LoadBackground(currLevelName);

        // 旅行者站在场景中摆放位置所在的格子上
        旅行者 travller = GameObject.Find("荧").GetComponent<旅行者>();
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
        镜头管理器.Instance.StartMove();
    }

    // 添加关卡结束监听器
    public void AddLevelOverActionLins(UnityAction action)
    {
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
        VictoryAction += action;
    }
}
