/*
 * Holds per-level configuration tables keyed by level name and answers questions about whichever
 * level LevelManager currently reports. The constructor fills three tables: the character names
 * each level allows, a count of indestructible primogems per level, and a list of conveyor-belt
 * entries that pair card names with weights. GetCards turns the current level's allowed names into
 * ids by scanning GameManager's character list. GetPrimogemNum reads the count table. Both read
 * LevelManager.Instance.levelInfoItem on every call, so that item must be set before either is
 * called.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tables are built in the constructor rather than loaded from data, so changing a level's
/// limits means editing the initializers below. The three tables use independent key sets, and a
/// level may appear in any subset of them. For example, "1-15" has a card list but no belt or
/// primogem entry.
/// </summary>
public class ModeManager : Singleton<ModeManager>
{
    //关卡可选卡牌
    public Dictionary<string, List<string>> LimitationInfo;
    //环境不可破坏原石数量
    public Dictionary<string, int> IndestructiblePrimogemNum;
    //传送带信息
    public List<ConveyerBeltLevelItem> conveyerBeltLevelInfo;
    /// <summary>
    /// 获取当前关卡可拿卡牌
    /// </summary>
    public List<int> GetCards()
    {
        // The level is read fresh on each call, so the result follows whichever level is current
        // at call time.
        LevelInfoItem Level = LevelManager.Instance.levelInfoItem;
        List<int> cards = new List<int>();
        List<string> cardsStr;
        // A level with no entry yields an empty list rather than null, so callers can iterate
        // without a check. For example, "1-10" has belt data but no card list, so it returns an
        // empty list.
        if (!LimitationInfo.TryGetValue(Level.Name, out cardsStr))
        {
            return cards;
        }
        // Output order follows the configured name order, not the order of CharInfoList. A name
        // with no exactly equal entry in CharInfoList adds nothing, and if several entries share a
        // name, every one of their ids is added.
        foreach (string name in cardsStr)
        {
            // The inner scan walks all of CharInfoList for every configured name, so the cost
            // grows as names times characters.
            foreach (CharInfoItem item in GameManager.Instance.CharInfo.CharInfoList)
            {
                if (item.Name == name)
                {
                    cards.Add(item.Id);
                }
            }
        }
        return cards;
    }

    public int GetPrimogemNum() {
        LevelInfoItem Level = LevelManager.Instance.levelInfoItem;
        int num;
        // A level that is not listed gives 0, because TryGetValue writes the default int into num
        // on a miss. For example, "1-13" returns 4000 and "1-15" returns 0.
        IndestructiblePrimogemNum.TryGetValue(Level.Name,out num) ;
        return num;
    }
    
    public ModeManager()
    {
        // Collection initializers call Add, so a level name repeated within one dictionary
        // initializer throws ArgumentException when the manager is constructed. The belt list
        // further down is a plain list and accepts repeated level names without error.
        LimitationInfo = new () {
            {"test",new List<string>(){ "迪奥娜","大派蒙","安柏","安柏·侦察骑士","诺艾尔","兔兔伯爵"}},
            {// 1-15关卡: 可获得角色卡列表
                "1-15",
                new List<string>(){"迪奥娜","大派蒙","安柏","安柏·侦察骑士","诺艾尔","兔兔伯爵"}
            },
            {// 1-16关卡: 可获得角色卡列表
                "1-16",
                new List<string>(){ "兔兔伯爵"}
            },
            { // 深境螺旋1-2关卡: 可选卡牌及角色
                "深境螺旋1-2",
                new List<string>() {"派蒙","安柏","安柏·侦察骑士","丽莎","蹦蹦炸弹","诺艾尔","芭芭拉"}
            },
            { // 深境螺旋3-2关卡: 可选卡牌及角色
                "深境螺旋3-2",
                new List<string>() {"芭芭拉"}
            },
            { // 深境螺旋5-2关卡: 可选卡牌及角色
                "深境螺旋5-2",
                new List<string>() {"兔兔伯爵"}
            },
        };

        //原石数量
        IndestructiblePrimogemNum = new () 
        {
            //测试环境
            {"test",10000},
            //1-13挑战
            {"1-13",4000},
            //原深境4-3
            {"深境螺旋4-3",3500},
            //原深境14-2
            {"深境螺旋14-2",3500},
            {"深境螺旋12-2",3500},
            {"深境螺旋10-2",3500},
            {"深境螺旋8-2",3500},
            {"深境螺旋6-2",3500},
            //原深境4-1,8-1,10-1,12-1
            {"深境螺旋14-1",1500},
            {"深境螺旋12-1",1500},
            {"深境螺旋10-1",1500},
            {"深境螺旋8-1",1500},
            {"深境螺旋4-1",1500}
        };
        //传送带配置 ： 角色名，权重
        conveyerBeltLevelInfo = new(){
            //测试环境
            new() {levelName = "test",
                    conveyerBeltInfo = new(){
                        new() {cardName = "安柏",weight = 120},
                        new() {cardName = "安柏·侦察骑士",weight = 80},
                        new() {cardName = "诺艾尔",weight = 100},
                        new() {cardName = "兔兔伯爵",weight = 40},
                        new() {cardName = "芭芭拉",weight = 120},
                        new() {cardName = "迪卢克",weight = 120},
                        new() {cardName = "迪奥娜",weight = 200},
                        new() {cardName = "琴",weight = 120},
                        new() {cardName = "砂糖",weight = 200},
                        new() {cardName = "班尼特",weight = 60},
                    }},
            //1-10
            new() {levelName = "1-10",
                    conveyerBeltInfo = new(){
                        new() {cardName = "安柏",weight = 150},
                        new() {cardName = "安柏·侦察骑士",weight = 80},
                        new() {cardName = "蹦蹦炸弹",weight = 80},
                        new() {cardName = "诺艾尔",weight = 80},
                        new() {cardName = "兔兔伯爵",weight = 40},
                        new() {cardName = "凯亚",weight = 150},
                        new() {cardName = "丽莎",weight = 150},
                        new() {cardName = "芭芭拉",weight = 120},}},
            //1-18
            new() {levelName = "1-18",
                    conveyerBeltInfo = new(){
                        new() {cardName = "安柏",weight = 150},
                        new() {cardName = "安柏·侦察骑士",weight = 80},
                        new() {cardName = "诺艾尔",weight = 100},
                        new() {cardName = "兔兔伯爵",weight = 40},
                        new() {cardName = "芭芭拉",weight = 120},
                        new() {cardName = "迪卢克",weight = 120},
                        new() {cardName = "迪奥娜",weight = 200},
                        new() {cardName = "琴",weight = 120},
                        new() {cardName = "砂糖",weight = 200},
                        new() {cardName = "班尼特",weight = 60},
                    }},
            
            //1-20 1-20-2
            new() {levelName = "1-20",
                    conveyerBeltInfo = new(){
                        new() {cardName = "安柏",weight = 150},
                        new() {cardName = "安柏·侦察骑士",weight = 100},
                        new() {cardName = "蹦蹦炸弹",weight = 70},
                        new() {cardName = "诺艾尔",weight = 80},
                        new() {cardName = "兔兔伯爵",weight = 80},
                        new() {cardName = "凯亚",weight = 100},
                        new() {cardName = "丽莎",weight = 100},
                        new() {cardName = "芭芭拉",weight = 100},
                        new() {cardName = "迪卢克",weight = 100},
                        new() {cardName = "琴",weight = 100},
                        new() {cardName = "迪奥娜",weight = 140},
                        new() {cardName = "砂糖",weight = 100},
                        new() {cardName = "班尼特",weight = 80},
                    }},
            new() {levelName = "1-20-2",
                    conveyerBeltInfo = new(){
                        new() {cardName = "安柏",weight = 140},
                        new() {cardName = "安柏·侦察骑士",weight = 100},
                        new() {cardName = "蹦蹦炸弹",weight = 50},
                        new() {cardName = "诺艾尔",weight = 80},
                        new() {cardName = "兔兔伯爵",weight = 80},
                        new() {cardName = "凯亚",weight = 100},
                        new() {cardName = "丽莎",weight = 120},
                        new() {cardName = "芭芭拉",weight = 100},
                        new() {cardName = "迪卢克",weight = 100},
                        new() {cardName = "琴",weight = 100},
                        new() {cardName = "迪奥娜",weight = 140},
                        new() {cardName = "砂糖",weight = 100},
                        new() {cardName = "班尼特",weight = 80},
                        new() {cardName = "温迪",weight = 80},
                    }},
            
            //深境螺旋1-3
            new() {levelName = "深境螺旋1-3",
                    conveyerBeltInfo = new(){
                        new() {cardName = "安柏",weight = 100},
                        new() {cardName = "安柏·侦察骑士",weight = 60},
                        new() {cardName = "诺艾尔",weight = 80},
                        new() {cardName = "兔兔伯爵",weight = 80},
                        new() {cardName = "丽莎",weight = 200},
                        new() {cardName = "芭芭拉",weight = 100},
                        new() {cardName = "凯亚",weight = 100},
                        new() {cardName = "迪卢克",weight = 100},}},
            
            //深境螺旋2-3
            new() {levelName = "深境螺旋2-3",
                    conveyerBeltInfo = new(){
                        new() {cardName = "安柏",weight = 150},
                        new() {cardName = "安柏·侦察骑士",weight = 100},
                        new() {cardName = "诺艾尔",weight = 80},
                        new() {cardName = "兔兔伯爵",weight = 80},
                        new() {cardName = "迪奥娜",weight = 120},
                        new() {cardName = "凯亚",weight = 120},
                        new() {cardName = "芭芭拉",weight = 100},
                        new() {cardName = "迪卢克",weight = 120},
                        new() {cardName = "班尼特",weight = 80},}},
            
            //深境螺旋3-3
            new() {levelName = "深境螺旋3-3",
                    conveyerBeltInfo = new(){
                        new() {cardName = "安柏",weight = 100},
                        new() {cardName = "安柏·侦察骑士",weight = 60},
                        new() {cardName = "诺艾尔",weight = 80},
                        new() {cardName = "兔兔伯爵",weight = 50},
                        new() {cardName = "芭芭拉",weight = 150},
                        new() {cardName = "凯亚",weight = 60},
                        new() {cardName = "丽莎",weight = 60},
                        new() {cardName = "迪卢克",weight = 100},
                        new() {cardName = "班尼特",weight = 50},}},
            
            //深境螺旋5-3
            new() {levelName = "深境螺旋5-3",
                    conveyerBeltInfo = new(){
                        new() {cardName = "安柏",weight = 120},
                        new() {cardName = "安柏·侦察骑士",weight = 80},
                        new() {cardName = "诺艾尔",weight = 80},
                        new() {cardName = "兔兔伯爵",weight = 50},
                        new() {cardName = "芭芭拉",weight = 150},
                        new() {cardName = "迪奥娜",weight = 150},
                        new() {cardName = "砂糖",weight = 80},
                        new() {cardName = "丽莎",weight = 80},
                        new() {cardName = "迪卢克",weight = 120},}},
        };
    }
}

//传送带关卡配置
public class ConveyerBeltLevelItem
{
    /// <summary>
    /// This is a plain level name string, written the same way as the dictionary keys above. Each
    /// entry covers exactly one level, so "1-20-2" is a separate entry from "1-20" with its own
    /// card set.
    /// </summary>
    public string levelName;
    /// <summary>
    /// Each entry pairs a card name with a weight, and the list keeps the written order.
    /// </summary>
    public List<ConveyerBeltItem> conveyerBeltInfo;
}

//传送带卡牌及权重
public class ConveyerBeltItem
{
    public string cardName;
    /// <summary>
    /// Weights are stored as float although every configured value is a whole number. They do not
    /// sum to a fixed total: the "test" entries add up to 1160, while "1-10" adds up to 850.
    /// </summary>
    public float weight;
}
