/// <summary>
/// 持有游戏配置与各信息表，记录当前关卡
/// </summary>
public class GameManager : Singleton<GameManager>
{
    public GameConf GameConf;
    public CharInfo CharInfo;
    public AkumaInfo AkumaInfo;
    public WeaponInfo WeaponInfo;
    public ShopInfo ShopInfo;
    /// <summary>
    /// When the 关卡 scene loads, LevelManager looks up the entry here whose Id equals CurrLVID.
    /// </summary>
    public LevelInfo LevelInfo;
    public TutorialInfo TutorialInfo;

    //当前关卡ID（-1为测试关）
    public int CurrLVID;

    //测试模式：跳过加载等待等
    public bool test = false;
    //非编辑器下也可用作弊键
    public bool vip = false;
}
