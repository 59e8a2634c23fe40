/*
 * Keeps the list of live 魔物基类 and answers target queries. GetAkumas returns every akuma within a
 * distance that passes the lane, side, x = 8.3 edge and flying filters, and GetAkuma picks the
 * nearest one from a given list under similar filters. Instance is set in Awake, so callers need
 * this object awake first. RemoveAkuma also drops the akuma from 魔物刷新管理器's currAkumas, and
 * ClearAkuma kills every listed akuma.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class 魔物管理器 : MonoBehaviour
{
    public static 魔物管理器 Instance;

    private void Awake()
    {
        Instance = this;
    }

    public List<魔物基类> akumas = new List<魔物基类>();

    private int currOrderNum;

    /// <summary>
    /// Wraps back to 0 once set above 100, so readable values stay from 0 to 100; setting 101
    /// stores 0.
    /// </summary>
    public int CurrOrderNum
    {
        get => currOrderNum;
        set
        {
            currOrderNum = value;
            if (currOrderNum > 100)
            {
                currOrderNum = 0;
            }
        }
    }

    public void ClearAkuma()
    {
        // Ends only if Dead removes the akuma from this list; otherwise the loop never finishes.
        while (akumas.Count > 0)
        {
            akumas[0].Dead(false);
        }
    }

    public List<魔物基类> GetAkumas(
        int lineNum,
        Vector3 pos,
        float dis,
        bool atRight = true,
        bool sameLine = true,
        bool isFly = false
    )
    {
        List<魔物基类> akumasList = new List<魔物基类>();
        foreach (var item in akumas)
        {
            if (item == null || item.CurrGrid == null || item.akumaInfo == null)
            {
                continue;
            }

            var disFlag = Vector2.Distance(pos, item.transform.position) < dis;
            // An akuma on lineNum always passes; with sameLine false every akuma passes; otherwise
            // a Weight 99 akuma passes if its lineNums include lineNum.
            var lineFlag =
                item.CurrGrid.Point.y == lineNum
                || (!sameLine || (item.akumaInfo.Weight == 99 && item.lineNums.Contains(lineNum)));
            // Half a unit of slack lets an akuma just left of pos still count as on the right.
            var rightFlag = item.transform.position.x >= pos.x - 0.5f || !atRight;
            // Akumas past x = 8.3 are never returned, whatever the other flags say.
            var leftFlag = item.transform.position.x <= 8.3f;
            var flyFlag = !item.isFlying || isFly;
            if (disFlag && lineFlag && rightFlag && leftFlag && flyFlag)
            {
                akumasList.Add(item);
            }
        }

        return akumasList;
    }

    public 魔物基类 GetAkuma(
        List<魔物基类> akumas,
        int lineNum,
        Vector3 pos,
        bool mustRight = true,
        bool mustSameLine = true,
        bool containFly = false,
        bool mustFly = false
    )
    {
        魔物基类 akuma = null;
        // Any akuma closer than 100000 can win; on a tie the earlier one is kept, because equal
        // distances are skipped.
        var distance = 100000f;
        foreach (var item in akumas)
        {
            if (item == null || item.CurrGrid == null || item.akumaInfo == null)
            {
                continue;
            }

            var dis = Vector3.Distance(pos, item.transform.position);
            if (dis >= distance)
            {
                continue;
            }

            // Weight 99 akumas are matched by their lineNums list instead of their grid row;
            // unlike GetAkumas, the lane check cannot be turned off here.
            var sameVerticalPosLines = item.akumaInfo.Weight == 99;
            if (!sameVerticalPosLines && item.CurrGrid.Point.y != lineNum)
            {
                continue;
            }

            if (sameVerticalPosLines && !item.lineNums.Contains(lineNum))
            {
                continue;
            }

            if (mustRight && item.transform.position.x < pos.x - 0.5f)
            {
                continue;
            }

            if (item.transform.position.x > 8.3f)
            {
                continue;
            }

            if (!containFly && item.isFlying)
            {
                continue;
            }

            // With mustFly true and containFly false, no akuma passes both checks, so null is
            // returned.
            if (mustFly && !item.isFlying)
            {
                continue;
            }

            akuma = item;
            distance = dis;
        }

        return akuma;
    }

    public void AddAkuma(魔物基类 akuma)
    {
        akumas.Add(akuma);
    }

    public void RemoveAkuma(魔物基类 akuma)
    {
        if (魔物刷新管理器.Instance.currAkumas.Contains(akuma))
        {
            魔物刷新管理器.Instance.currAkumas.Remove(akuma);
        }

        akumas.Remove(akuma);
    }
}
