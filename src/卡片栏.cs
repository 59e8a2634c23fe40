/*
 * Holds the chosen cards, and Show only toggles the bar's GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡中已选角色卡片的卡片栏，子物体"原石"显示原石数
/// </summary>
public class 卡片栏 : MonoBehaviour
{
    //卡槽 Card0、Card1……的父物体
    public GameObject CardsGroup;
    public List<角色卡片> ChosenCards = new List<角色卡片>();

    public void Show(bool isShow)
    {
        gameObject.SetActive(isShow);
    }
}
