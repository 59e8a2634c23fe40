using UnityEngine.Events;

/// <summary>
/// 关卡管理器：当前关卡的信息与状态，关卡结束、胜利时要执行的委托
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
    //地脉镇石完整度
    public int Completeness;
    //Boss阶段
    public int BossStage;

    private LevelState currLVState;
    private UnityAction LevelOverAction;
    private UnityAction VictoryAction;

    public LevelState CurrLVState
    {
        get
        {
            return currLVState;
        }
        set
        {
            currLVState = value;
            if (value == LevelState.Victory)
            {
                VictoryAction?.Invoke();
            }
            else if (value == LevelState.Out)
            {
                // 离开关卡：清理子弹、特效、原石等，并清空本关登记的委托
                LevelOverAction?.Invoke();
                LevelOverAction = null;
                VictoryAction = null;
            }
        }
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
