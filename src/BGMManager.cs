/*
 * Picks the battle track list for the current level from GameConf and asks AudioManager to play
 * one track from it, with the track number clamped into the list's range.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗音乐：每关有一组战斗曲目（Boss关为终天的闭幕曲，深境螺旋为无数的逆境，
/// 其余关卡每四关换一组），按波次切换其中的曲目
/// </summary>
public class BGMManager : Singleton<BGMManager>
{
    /// <summary>
    /// 播放本关战斗曲目中的第bgmNum首：1为开战，2、3为第一、二个大波，4为最后一波
    /// </summary>
    public void PlayBGMInFighting(int bgmNum)
    {
        List<AudioClip> tracks = LevelTracks();
        // bgmNum is clamped to 1..Count and then made 0-based, so with four tracks both 4 and 5
        // play the fourth track and 0 plays the first.
        Singleton<AudioManager>.Instance.PlayBGM(tracks[System.Math.Clamp(bgmNum, 1, tracks.Count) - 1]);
    }

    List<AudioClip> LevelTracks()
    {
        GameConf conf = Singleton<GameManager>.Instance.GameConf;
        LevelInfoItem level = Singleton<LevelManager>.Instance.levelInfoItem;
        if (level.Mode.Contains("BOSS"))
        {
            return conf.终天的闭幕曲;
        }
        if (level.Name.Contains("深境螺旋"))
        {
            return conf.无数的逆境;
        }
        List<AudioClip>[] groups = { conf.光辉的涨落, conf.解决之道, conf.战斗的秘仪, conf.冲啊无畏的勇士, conf.魔导的深秘 };
        // The level Id divided by 4 picks the group, clamped to the last one: Id 9 gives index 2,
        // and Id 30 gives index 4.
        return groups[System.Math.Clamp(level.Id / 4, 0, groups.Length - 1)];
    }
}
