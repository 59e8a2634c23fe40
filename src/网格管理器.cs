/*
 * Builds and queries the level's placement grid: a board of 10 columns of prefab instances laid
 * out from a fixed origin, each paired with a 网格 record in GridList. Awake registers the singleton
 * and loads per-level cell overrides, which CreateGridsBaseColl reads through GetGridType while
 * spawning cells. Lookups scan GridList linearly: by nearest world position, by row, or by row
 * with occupant filters. CreateGridsBaseColl only appends, so ClearGridList has to run before a
 * new level's grid is built.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class 网格管理器 : MonoBehaviour
{
    public static 网格管理器 Instance;
    /// <summary>
    /// Filled column by column (x outer, y inner), so the cells of one row appear in ascending x
    /// order.
    /// </summary>
    public List<网格> GridList = new List<网格>();
    public float GridWidth = 1.4f;
    public float GridHeight = 1.45f;
    /// <summary>
    /// Level name to cell overrides keyed by (x, y); cells missing from a level's map fall back to
    /// GridType.Default in GetGridType.
    /// </summary>
    private Dictionary<string, Dictionary<(int, int), GridType>> levelConfigs = new Dictionary<string, Dictionary<(int, int), GridType>>();
    //网格创建坐标为(-5.55f, -4f)
    private void Awake()
    {
        Instance = this;
        LoadLevelConfigs();
    }
    public void CreateGridsBaseColl(string levelName, float gridAlpha)
    {
        GameObject 网格预制体 = Singleton<GameManager>.Instance.GameConf.网格;
        // The colour is set on the prefab itself, so instances created afterwards take this alpha,
        // including those from later calls.
        网格预制体.GetComponent<SpriteRenderer>().color = new Color(1f, 1f, 1f, gridAlpha);

        transform.position = new Vector2(-5.55f, -4f);
        int startY, endY;
        // Level 1-1 builds only row 2 and 1-2 builds rows 1 to 3; every other level builds rows 0
        // to 4, e.g. 1-2 yields 10 x 3 = 30 cells.
        switch (levelName)
        {
            case "1-1": startY = 2; endY = 2; break;
            case "1-2": startY = 1; endY = 3; break;
            default: startY = 0; endY = 4; break;
        }

        for (int x = 0; x < 10; x++)
        {
            for (int y = startY; y <= endY; y++)
            {
                // Cell (3,2) lands at (-5.55 + 1.4*3, -4 + 1.45*2) = (-1.35, -1.1).
                Vector3 newpos = transform.position + new Vector3(GridWidth * x, GridHeight * y, 0);
                GameObject newgrid = Instantiate(网格预制体, newpos, Quaternion.identity, transform);
                newgrid.name = string.Format("({0},{1})", x, y);

                // 从配置获取网格类型
                GridType type = GetGridType(levelName, x, y);
                // Air cells are still created and listed with their type; only their sprite
                // becomes fully transparent.
                if (type == GridType.Air)
                    newgrid.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);

                GridList.Add(new 网格(new Vector2(x, y), newpos, type));
            }
        }
    }
    public void ClearGridList()
    {
        // Assigns a new list rather than clearing the old one, so a caller still holding the old
        // list keeps the old cells.
        GridList = new List<网格>();
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }
    public 网格 GetGridByWorldPos(Vector2 worldPos)
    {
        // The nearest cell by centre distance has no range limit, so points off the board still
        // map to a cell; the result is null when GridList is empty or every cell is 1000000 units
        // away or more.
        float min_dis = 1000000f;
        网格 result = null;
        for (int i = 0; i < GridList.Count; i++)
        {
            if (Vector2.Distance(worldPos, GridList[i].Position) < min_dis)
            {

                min_dis = Vector2.Distance(worldPos, GridList[i].Position);
                result = GridList[i];
            }
        }
        return result;
    }
    private void LoadLevelConfigs()
    {




        // Only level 1-20 has overrides: columns 6 to 9 are Air in every row 0 to 4, which leaves
        // columns 0 to 5 usable.
        levelConfigs = new Dictionary<string, Dictionary<(int, int), GridType>>
            {

                ["1-20"] = new Dictionary<(int, int), GridType>
                {
                    { (x: 6, y: 0), GridType.Air }, { (x: 6, y: 1), GridType.Air }, { (x: 6, y: 2), GridType.Air }, { (x: 6, y: 3), GridType.Air }, { (x: 6, y: 4), GridType.Air },
                    { (x: 7, y: 0), GridType.Air }, { (x: 7, y: 1), GridType.Air }, { (x: 7, y: 2), GridType.Air }, { (x: 7, y: 3), GridType.Air }, { (x: 7, y: 4), GridType.Air },
                    { (x: 8, y: 0), GridType.Air }, { (x: 8, y: 1), GridType.Air }, { (x: 8, y: 2), GridType.Air }, { (x: 8, y: 3), GridType.Air }, { (x: 8, y: 4), GridType.Air },
                    { (x: 9, y: 0), GridType.Air }, { (x: 9, y: 1), GridType.Air }, { (x: 9, y: 2), GridType.Air }, { (x: 9, y: 3), GridType.Air }, { (x: 9, y: 4), GridType.Air }
                }

            };
    }

    // 获取网格类型（默认为Default）
    public GridType GetGridType(string levelName, int x, int y)
    {
        if (levelConfigs.TryGetValue(levelName, out var grids) &&
            grids.TryGetValue((x, y), out var type))
        {
            return type;
        }
        return GridType.Default;
    }
    /// <summary>
    /// Searches row lineNum for cells at or left of worldPos.x that hold a character with a health
    /// bar or a traveller. By default the nearest match wins; with findFarthest the most distant
    /// one does. Returns null when nothing matches.
    /// </summary>
    public 网格 GetThisLineGridByWorldPos(Vector2 worldPos, int lineNum, bool findFarthest = false)
    {
        // Starting value: -1 lets any distance win in farthest mode, and MaxValue lets any
        // distance win in nearest mode.
        float min_dis = findFarthest ? -1f : float.MaxValue;


        网格 result = null;
        foreach (var grid in GridList)
        {
            // Point.y is the row index; a cell counts only if its centre is at or left of
            // worldPos, e.g. for worldPos.x = 0 a cell at x = 0.05 is skipped.
            if (grid.Point.y == lineNum && grid.Position.x <= worldPos.x)
            {

                bool isFindGrid = false;

                // The traveller is checked only when the cell has no characters, so a cell holding
                // only characters without health bars is rejected even if it has a traveller.
                if (grid.currCharacter.Count > 0)
                {
                    foreach (var character in grid.currCharacter)
                    {
                        if (character.HaveHealthBar)
                        {
                            isFindGrid = true;
                            break;
                        }
                    }

                }
                else if (grid.currTraveller != null)
                {
                    isFindGrid = true;
                }

                if (isFindGrid)
                {
                    float dis = Vector2.Distance(worldPos, grid.Position);
                    if (findFarthest)
                    {
                        if (dis > min_dis)
                        {
                            min_dis = dis;
                            result = grid;
                        }

                    }
                    else
                    {
                        // Strict comparison: on equal distances the cell listed earlier is kept.
                        if (dis < min_dis)
                        {
                            min_dis = dis;
                            result = grid;
                        }
                    }

                }

            }
        }
        return result;
    }

    public 网格 GetGridByMouse()
    {
        // The Vector3 from ScreenToWorldPoint converts to Vector2 here, so z plays no part in the
        // distance.
        return GetGridByWorldPos(Camera.main.ScreenToWorldPoint(Input.mousePosition));
    }
    public 网格 GetGridByLineNum(int lineNum)
    {
        // Given the column-outer fill order, the first match is column 0 of the row; the result is
        // null if that row was not built for this level.
        for (int i = 0; i < GridList.Count; i++)
        {
            if (GridList[i].Point.y == lineNum)
            {
                return GridList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// The restoring coroutine runs on this manager and stops if the object is deactivated or
    /// destroyed, which leaves canPlace false. With overlapping calls, each one restores canPlace
    /// when its own wait ends.
    /// </summary>
    public void DisabledGrid(float time, 网格 grid)
    {
        grid.canPlace = false;
        StartCoroutine(RecoverDisabled(time, grid));
    }
    IEnumerator RecoverDisabled(float time, 网格 grid)
    {
        // WaitForSeconds counts scaled time, so a pause with timeScale 0 delays the recovery.
        yield return new WaitForSeconds(time);
        grid.canPlace = true;
    }

}
