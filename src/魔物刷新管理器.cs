/*
 * Spawns the fight's monsters wave by wave. Start builds a name-to-weight table and parses the
 * level's monster types and major wave numbers. StartCreateAkuma starts a loop: CheckUpdate waits
 * for the current wave's trigger, UpdateWave announces and advances the wave, and UpdateWaveAkuma
 * spends a weight budget on random types that CreateAkumas places on random rows. Update keeps
 * waveTimer and currAkumaHP current during Fight for CheckUpdate, and waveAkumaHP is the max-HP
 * total that the HP-ratio trigger divides by.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class 魔物刷新管理器 : MonoBehaviour
{
    public static 魔物刷新管理器 Instance;

    /// <summary>
    /// Summed again every Fight frame from the Hp of each entry in currAkumas.
    /// </summary>
    public float currAkumaHP;
    public float waveAkumaHP;
    private float waveTimer = 0;

    /// <summary>
    /// Spawn x ranges from 9 to 11 (see CreateAkumas).
    /// </summary>
    private readonly float createMinX = 9;

    // 魔物的生成权重，键是魔物名称，值是生成权重.
    private Dictionary<string, float> akumaWeights;

    private LevelInfoItem levelInfoItem;

    public List<魔物基类> currAkumas = new List<魔物基类>();

    /// <summary>
    /// Both lists are set only in Start, and only when the current level id matches a level entry.
    /// </summary>
    private List<string> AkumaTypes;
    private List<int> MajorWaves;

    /// <summary>
    /// Rows of the previous two spawns, used by CreateAkumas to make repeated rows less likely.
    /// </summary>
    private int lastLine;
    private int lastLastLine;

    /// <summary>
    /// Minimum fight time before any wave can advance; it also sets the major-wave wait (x4 = 8 s)
    /// and the final-wave wait (x5 = 10 s).
    /// </summary>
    private float minUpdateTime = 2f;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {

        // 初始化魔物权重
        akumaWeights = new Dictionary<string, float>();
        foreach (var akumaItem in Singleton<GameManager>.Instance.AkumaInfo.AkumaInfoList)
        {
            akumaWeights[akumaItem.Name] = akumaItem.Weight;
        }

        levelInfoItem = null;
        // The loop does not break, so with duplicate ids the last matching entry wins.
        foreach (var item in Singleton<GameManager>.Instance.LevelInfo.LevelInfoList)
        {

            if (item.Id == Singleton<LevelManager>.Instance.currLevelId)
            {
                levelInfoItem = item;
            }
        }
        if (levelInfoItem == null)
            return;

        AkumaTypes = new List<string>();
        MajorWaves = new List<int>();

        AkumaTypes = ConvertStringToList(levelInfoItem.AkumaTypesStr, '|', str => str);

        // int.Parse throws on any non-numeric part.
        MajorWaves = ConvertStringToList(levelInfoItem.MajorWaveNumStr, '|', int.Parse);

    }

    private List<T> ConvertStringToList<T>(string str, char separator, Func<string, T> conversionFunc)
    {
        // The literal "0" means no entries; otherwise empty parts are dropped, e.g. "a|b||c" gives
        // [a, b, c].
        if (str == "0")
            return new List<T>();

        var parts = str.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries);
        var resultList = new List<T>();

        foreach (var part in parts)
        {
            T value = conversionFunc(part);  // Apply the conversion function to each part
            resultList.Add(value);
        }

        return resultList;
    }

    public void UpdateAkumaShow()
    {

        foreach (var akumaType in AkumaTypes)
        {
            // One monster of each type for the preview; the isAkumaShow flag skips tutorial
            // entries, but the row history is still updated.
            CreateAkumas(akumaType, 1, true);

        }

    }

    void Update()
    {
        if (Singleton<LevelManager>.Instance.CurrLVState == LevelState.Fight)
        {
            // Scaled time, advanced only while the state is Fight.
            waveTimer += Time.deltaTime;

            currAkumaHP = 0;
            foreach (var item in currAkumas)
            {
                currAkumaHP += item.Hp;
            }
        }

    }

    public IEnumerator StartCreateAkuma(float time)
    {
        yield return new WaitForSeconds(time);
        waveTimer = 0;
        // Unity's overloaded equality makes this true once the component has been destroyed during
        // the wait.
        if (this == null)
        {
            yield break;
        }
        StartCoroutine(CheckUpdate());

    }

    public IEnumerator CheckUpdate()
    {
        // Replaces the level record found in Start with LevelManager's current one.
        levelInfoItem = Singleton<LevelManager>.Instance.levelInfoItem;
        // Requires at least minUpdateTime seconds of fight time, except on level id 99, which
        // skips this wait.
        while (waveTimer < minUpdateTime && levelInfoItem.Id != 99)
        {
            yield return null;
        }

        // For an ordinary wave, it advances after 25 to 31 s or once remaining HP falls below 40
        // to 60% of waveAkumaHP, whichever comes first.
        float hpProportion = UnityEngine.Random.Range(0.4f, 0.6f);

        float nextleveltime = UnityEngine.Random.Range(25f, 31f);

        int waveCase = 0;
        // Looks at the upcoming wave: if currWave + 1 is a major wave, it waits up to 8 s and
        // stops early once no monsters remain; this check runs before the final-wave checks.
        if (MajorWaves.Contains(Singleton<LevelManager>.Instance.currWave + 1))
        {
            waveCase = 1;
            //一定时间边到
            nextleveltime = minUpdateTime * 4;

            while (waveTimer < nextleveltime && currAkumas.Count > 0)
            {
                yield return null;
            }
        }
        else if (Singleton<LevelManager>.Instance.currWave == levelInfoItem.WaveNum - 1)
        {
            // The next wave is the last one: waits up to 10 s or until no monsters remain.
            waveCase = 2;
            //一定时间边到
            nextleveltime = minUpdateTime * 5;

            while (waveTimer < nextleveltime && currAkumas.Count > 0)
            {
                yield return null;
            }
        }
        else if (Singleton<LevelManager>.Instance.currWave == levelInfoItem.WaveNum)
        {
            // Already on the last wave: waits with no time limit until no monsters remain.
            waveCase = 3;
            while (currAkumas.Count > 0)
            {
                yield return null;
            }
        }
        else if (waveAkumaHP != 0)
        {

            //一定血量比例边到
            while (waveTimer < nextleveltime && currAkumaHP / waveAkumaHP > hpProportion)
            {
                yield return null;
            }
        }

        // When waveAkumaHP is 0 and no earlier case matched, nothing waits, so the wave advances
        // as soon as the minimum-time wait ends.
        StartCoroutine(UpdateWave(waveCase));

    }

    //根据波数，来播不同的BGM
    public void PlayBGMbyWave()
    {

        // Plays track 2 or 3 for the first or second listed major wave and track 4 for the last
        // wave; any other wave keeps the current music.
        int currWave = Singleton<LevelManager>.Instance.currWave;

        int bgmNum = 0;

        if (MajorWaves.Contains(currWave))
        {
            if (MajorWaves.IndexOf(currWave) == 0)
            {
                bgmNum = 2;
            }

            if (MajorWaves.IndexOf(currWave) == 1)
            {
                bgmNum = 3;
            }
        }
        else if (Singleton<LevelManager>.Instance.currWave == levelInfoItem.WaveNum)
        {
            bgmNum = 4;
        };

        if (bgmNum > 0)
            Singleton<BGMManager>.Instance.PlayBGMInFighting(bgmNum);
    }

    public IEnumerator UpdateWave(int waveCase)
    {
        //提供一定的缓冲
        yield return new WaitForSeconds(2f);

        // The 2 s buffer can outlast the fight, so the state is checked again and the loop ends if
        // it is no longer Fight.
        if (Singleton<LevelManager>.Instance.CurrLVState != LevelState.Fight)
        {
            yield break;//提前退出
        }

        if (waveCase == 1)
        {
            StartCoroutine(UIManager.Instance.ShowWarning("一大波魔物即将来袭！", 3));
            yield return new WaitForSeconds(2f);
            // For a major wave the horn sounds 2 s into the warning; for the final wave it sounds
            // after 3 s.
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.一波号角);

        }
        if (waveCase == 2)
        {
            StartCoroutine(UIManager.Instance.ShowWarning("最后一波！", 3));
            yield return new WaitForSeconds(3f);
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.一波号角);
        }


        // Victory needs case 3 and no monsters at this moment; otherwise, even in case 3, currWave
        // advances and the loop continues.
        if (waveCase == 3 && currAkumas.Count == 0)
        {
            Singleton<LevelManager>.Instance.CurrLVState = LevelState.Victory;
        }
        else
        {
            Singleton<LevelManager>.Instance.currWave += 1;
            UIManager.Instance.LVInfoPanel.UpdateWaveNumText(Singleton<LevelManager>.Instance.currWave, levelInfoItem.WaveNum);
            // Spawns the new wave, then resets the timer so the next CheckUpdate measures from
            // now.
            UpdateWaveAkuma();
            waveTimer = 0;

            PlayBGMbyWave();

            StartCoroutine(CheckUpdate());
        }
    }

    public void UpdateWaveAkuma()
    {
        if (Singleton<LevelManager>.Instance.CurrLVState != LevelState.Fight)
            return;
        // Reset here and rebuilt at the end; an early return leaves it at 0, which disables the
        // HP-ratio trigger.
        waveAkumaHP = 0;
        int currWave = Singleton<LevelManager>.Instance.currWave;
        int currLevel = Singleton<LevelManager>.Instance.currLevelId;
        int currAkumaFactor = levelInfoItem.AkumaFactor;
        //计算当前波次的小怪基数
        float totalweight = CalculateTotalWeight(currWave, currAkumaFactor);

        // Outside level 1-20, a major wave doubles the budget and the final wave multiplies it by
        // 2.5, and each then adds AkumaFactor - 1.
        if (levelInfoItem.Name != "1-20")

        {


            if (MajorWaves.Contains(Singleton<LevelManager>.Instance.currWave))
            {
                totalweight *= 2;
                totalweight += Singleton<LevelManager>.Instance.levelInfoItem.AkumaFactor - 1;
            }
            else
            if (Singleton<LevelManager>.Instance.currWave == levelInfoItem.WaveNum)
            {
                totalweight *= 2.5f;
                totalweight += Singleton<LevelManager>.Instance.levelInfoItem.AkumaFactor - 1;
            }
        }

        // One is taken off the budget before spending; a result of 0 or less spawns nothing.
        totalweight -= 1;

        // 准备一个字典来跟踪每种魔物生成的数量

        Dictionary<string, int> akumaSpawnCount = AkumaTypes.ToDictionary(type => type, type => 0);

        if (totalweight <= 0)
            return;


        while (totalweight > 0)
        {


            // Types are drawn uniformly; a type may spawn only if its weight is at most currWave *
            // 1.2 + 2 or the level id is -1, e.g. on wave 3 the cap is 5.6.
            string akumaType = AkumaTypes[UnityEngine.Random.Range(0, AkumaTypes.Count)];
            float weight = akumaWeights[akumaType];

            if (weight != 0)//权重为0的魔物不生成

            {
                if (weight <= Singleton<LevelManager>.Instance.currWave * 1.2f + 2 || currLevel == -1)//棒棒糖，劫法师权重50，不让后面的波也生成
                {

                    // 计算权重到总权重中的比例
                    float rate = weight / totalweight;

                    // A rate above 1 means the weight exceeds the remaining budget; subtracting 1
                    // still gives it a chance, e.g. weight 3 against budget 2 gives rate 0.5.
                    if (rate > 1)
                        rate -= 1;

                    // 使用一个随机数来确定是否按比例生成
                    float test = UnityEngine.Random.Range(0f, 1f);

                    if (test <= rate)
                    {
                        akumaSpawnCount[akumaType]++;
                        // Each accepted spawn subtracts its weight, so the loop ends once the
                        // budget reaches 0 or less; the last pick can overshoot.
                        totalweight -= weight;
                    }


                }

            }
        }

        // 现在根据生成计数创建魔物
        foreach (var kvp in akumaSpawnCount)
        {

            // Monsters are created grouped by type, in the dictionary's enumeration order.
            int count = kvp.Value;
            if (count > 0)
            {

                string akumaType = kvp.Key;
                CreateAkumas(akumaType, count, false);

            }

        }
        //最后计算增援基础（所有魔物的最大血量总和）
        foreach (var akuma in 魔物管理器.Instance.akumas)
        {

            // Sums maxHp over every entry in 魔物管理器.Instance.akumas, not just the monsters created
            // above.
            waveAkumaHP += akuma.maxHp;
        }
    }

    // 新的辅助方法来计算总权重
    private float CalculateTotalWeight(int currWave, int currAkumaFactor)
    {
        // Example: wave 3, AkumaFactor 2, difficulty 1 gives (2 + 2 + 0.6) * 1.3 = 5.98; challenge
        // mode multiplies by 1.6 in place of the difficulty factor.
        float totalweight = 2;

        totalweight += currWave - 1;
        totalweight += currAkumaFactor * 0.3f;

        if (Singleton<PlayerManager>.Instance.challengeMode)
        {
            totalweight *= 1.6f;
        }

        else
        {
            totalweight *= (Singleton<PlayerManager>.Instance.difficulty) * 0.3f + 1f;

        }
        return totalweight;
    }

    public void CreateAkumas(string akumaType, int num, bool isAkumaShow)
    {
        for (int i = 0; i < num; i++)
        {
            int line;
            // Level 1-1 uses only row 2 and 1-2 rows 1 to 3, matching the rows 网格管理器 builds for
            // them; other levels use rows 0 to 4, since the integer Range excludes its maximum.
            if (Singleton<LevelManager>.Instance.currLevelName == "1-1")
            {
                line = 2;

            }
            else
            if (Singleton<LevelManager>.Instance.currLevelName == "1-2")
            {

                line = UnityEngine.Random.Range(1, 4);
                // Repeating the last row triggers a reroll with 70% chance (80% in other levels),
                // and repeating the row before it with 30% (40%); a reroll can land on the same
                // row again.
                if (line == lastLine)
                {
                    if (UnityEngine.Random.value < 0.7f)
                    {
                        line = UnityEngine.Random.Range(1, 4);
                    }
                }
                else if (line == lastLastLine)
                {
                    if (UnityEngine.Random.value < 0.3f)
                    {
                        line = UnityEngine.Random.Range(1, 4);
                    }
                }

            }

            else

            {
                line = UnityEngine.Random.Range(0, 5);
                if (line == lastLine)
                {
                    if (UnityEngine.Random.value < 0.8f)
                    {
                        line = UnityEngine.Random.Range(0, 5);
                    }
                }
                else if (line == lastLastLine)
                {
                    if (UnityEngine.Random.value < 0.4f)
                    {
                        line = UnityEngine.Random.Range(0, 5);
                    }
                }
            }
            // x lies between 9 and 11, or between 1.5 and 2 on level 1-20; y is passed as 0 and
            // the row goes to Init separately.
            float posX = createMinX + UnityEngine.Random.Range(0f, 2f);
            if (levelInfoItem.Name == "1-20")
            {
                posX = 1.5f + UnityEngine.Random.Range(0f, 0.5f);
            }


            CreateAkuma(akumaType, isAkumaShow, line, new Vector2(posX, 0));

            // Shifts the row history after each spawn.
            lastLastLine = lastLine;
            lastLine = line;
        }

        if (isAkumaShow == true)
            return;

        // 检查是否是特定的 akumaType
        ShowTutorialEntriesByAkumaType(akumaType);
    }

    public void CreateAkuma(string akumaType, bool isAkumaShow, int lineNum, Vector2 pos)
    {
        魔物基类 item = null;

        // The prefab is taken from GameConf.Akuma by the matching entry's Id; with duplicate
        // names, the last match is used for the item and its info.
        foreach (var akumaItem in Singleton<GameManager>.Instance.AkumaInfo.AkumaInfoList)
        {
            if (akumaItem.Name == akumaType)
            {
                item = Instantiate(Singleton<GameManager>.Instance.GameConf.Akuma[akumaItem.Id]).GetComponent<魔物基类>();

                item.akumaInfo = akumaItem;
                item.name = akumaType;
            }
        }
        魔物管理器.Instance.AddAkuma(item);
        currAkumas.Add(item);
        item.Init(lineNum, 魔物管理器.Instance.CurrOrderNum, pos, isAkumaShow);
        // Each spawn takes the current order number and then increments it.
        魔物管理器.Instance.CurrOrderNum++;
        Singleton<BagManager>.Instance.AddAkumaCard(item.akumaInfo.Name);


        // On level 1-20, every spawn except 风魔龙·特瓦林 plays a portal sound and shows a pooled portal
        // effect at the spawn x, at the height of the row's first cell.
        if (levelInfoItem.Name == "1-20" && akumaType != "风魔龙·特瓦林")
        {



            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.传送门, 0.5f);
            var grid = 网格管理器.Instance.GetGridByLineNum(lineNum);
            var portal = Singleton<ObjectPoolManager>.Instance.GetObject("深渊传送门", Singleton<GameManager>.Instance.GameConf.深渊传送门).GetComponent<光效>();
            portal.Init(new Vector2(pos.x, grid.Position.y), null, null, null, 0, 1, 999, "usual");
        }

    }

    private void ShowTutorialEntriesByAkumaType(string akumaType)
    {
        // Only the five listed types open a tutorial entry; any other type returns without showing
        // anything.
        string entryName = "";

        // 检查是否是特定的 akumaType
        switch (akumaType)
        {
            case "水史莱姆":
                entryName = "元素";
                break;
            case "木盾丘丘人":
                entryName = "敌人·盾牌";
                break;
            case "射手丘丘人":
                entryName = "敌人·远程攻击";
                break;
            case "冲锋丘丘人":
                entryName = "敌人·冲锋";
                break;
            case "风史莱姆":
                entryName = "敌人·漂浮";
                break;
            default:
                return; // 直接返回，不显示任何内容
        }

        // 显示教程项
        UIManager.Instance.ShowTutorialEntries(entryName);
    }


}
