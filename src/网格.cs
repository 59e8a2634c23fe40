/*
 * Plain data for one grid cell: its grid coordinate, world position, type and placement flag, plus
 * the characters and the traveller on it.
 */
using System.Collections.Generic;
using UnityEngine;

public class 网格
{
    public Vector2 Point;
    public Vector3 Position;
    public 旅行者 currTraveller;
    /// <summary>
    /// Starts empty, so callers can read Count without a null test.
    /// </summary>
    public List<角色基类> currCharacter = new List<角色基类>();
    public 旅行者 CurrTraveller
    {
        get
        {
            return currTraveller;
        }
        set
        {
            currTraveller = value;
        }
    }
    public GridType Type;
    public bool canPlace = true;
    public 网格(Vector2 point, Vector3 position, GridType type)
    {
        Point = point;
        Position = position;
        Type = type;
    }
}
