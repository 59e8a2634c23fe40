/*
 * Keeps a scene-wide list of placed characters behind a static instance set in Awake, so other
 * scripts can add, remove, clear or search them by distance. It also holds two card callbacks, for
 * picking up and putting down a card, which listeners join and leave through paired add and remove
 * methods.
 */
using System.Collections.Generic;
using UnityEngine;

public class 角色管理器 : MonoBehaviour
{
    public static 角色管理器 Instance;

    public 旅行者 travller;

    public List<角色基类> characters = new List<角色基类>();

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 清空所有角色
    /// </summary>
    public void ClearCharacter()
    {
        // Each pass kills whatever is first in the list, so the loop ends only if Dead(false)
        // takes that character out of this list.
        while (characters.Count > 0)
        {
            characters[0].Dead(false);
        }
    }

    /// <summary>
    /// 添加角色
    /// </summary>
    public void AddCharacter(角色基类 character)
    {
        if (!characters.Contains(character))
        {
            characters.Add(character);
        }
    }

    /// <summary>
    /// 移除角色
    /// </summary>
    public void RemoveCharacter(角色基类 character)
    {
        if (characters.Contains(character))
        {
            characters.Remove(character);
        }
    }

    public List<角色基类> GetChars(Vector3 pos, float dis)
    {
        List<角色基类> nearChars = new List<角色基类>();
        foreach (角色基类 character in characters)
        {
            // The Vector3 arguments convert to Vector2, so z is ignored and only x and y count; a
            // character exactly dis away is left out.
            if (Vector2.Distance(pos, character.transform.position) < dis)
            {
                if (character.HaveHealthBar)
                {
                    nearChars.Add(character);
                }
            }
        }
        return nearChars;
    }


    /// <summary>
    /// Both delegates stay null until a listener is added, so invoking them needs a null check.
    /// </summary>
    public UnityEngine.Events.UnityAction OnClickCard;

    public UnityEngine.Events.UnityAction OnCancelCard;


    // 添加拖动卡牌监听器
    public void AddOnClickCardActionLins(UnityEngine.Events.UnityAction action)
    {
        OnClickCard += action;
    }

    // 移除拖动卡牌监听器
    public void RemoveOnClickCardActionLins(UnityEngine.Events.UnityAction action)
    {
        OnClickCard -= action;
    }

    // 添加放下卡牌监听器
    public void AddOnCancelCardActionLins(UnityEngine.Events.UnityAction action)
    {
        OnCancelCard += action;
    }

    // 移除放下卡牌监听器
    public void RemoveOnCancelCardActionLins(UnityEngine.Events.UnityAction action)
    {
        OnCancelCard -= action;
    }

}
