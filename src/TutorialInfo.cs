/*
 * Defines a ScriptableObject asset holding a serializable list of tutorial records, each just an
 * Id, a name and introduction text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TutorialInfo")]
public class TutorialInfo : ScriptableObject
{
    public List<TutorialInfoItem> TutorialInfoList = new List<TutorialInfoItem>();
}
/// <summary>
/// 教程基础条目
/// </summary>
[Serializable]
public class TutorialInfoItem
{
    public int Id;
    public string Name;
    public string Introduction;

}
