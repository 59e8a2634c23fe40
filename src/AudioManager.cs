/*
 * Plays background music, layered sound effects and character voice lines through three
 * AudioSources assigned in the inspector. Each effect call clones effectAudioSource, names the
 * clone after its clip, and lowers its volume by how many clones with that name are still
 * registered. A coroutine removes and destroys each clone once its clip length has passed. Voice
 * playback records each clip name in LvVoices.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : Singleton<AudioManager>
{
    public AudioSource bgmAudioSource;
    public AudioSource effectAudioSource;


    public AudioSource VoiceAudioSource;



    public List<string> LvVoices;

    /// <summary>
    /// Holds only the effect clones made by PlayEFAudio; each one stays here until
    /// WaitForSoundToEnd removes it, so it doubles as the count of same-named sounds still playing.
    /// </summary>
    List<AudioSource> activeAudioSources = new List<AudioSource>(); // 存储每个音效的AudioSource

    /// <summary>
    /// Fixes the music and voice volumes once; effectAudioSource keeps its inspector volume because
    /// every clone's volume is scaled by it.
    /// </summary>
    private void Awake()
    {
        bgmAudioSource.volume = 0.4f;
        VoiceAudioSource.volume = 0.7f;
    }
    // 背景音乐
    public void PlayBGM(AudioClip audioClip)
    {
        // Stopping first makes a new clip restart from its beginning instead of being swapped in
        // mid-play.
        StopBGM();
        bgmAudioSource.clip = audioClip;
        bgmAudioSource.Play();
    }

    public void StopBGM()
    {
        bgmAudioSource.Stop();
    }

    // 通用音效
    public void PlayEFAudio(AudioClip audioClip, float volume = 1f)
    {
        // 计算当前已播放的相同音频数量
        int currentCount = activeAudioSources.Where(source => source.name == audioClip.name).ToList().Count +1;
        // 动态衰减因子，后续播放的音频音量更低
        float decayFactor = 2f / Mathf.Max(1, currentCount); // 防止除以零
        // currentCount counts registered clones named like the clip, plus one. With nothing
        // playing it is 1 and the factor is 2, so volume 1 with source volume 0.5 gives 1; a
        // second concurrent copy gets factor 1 (0.5), a third 2/3 (about 0.33).
        float adjustedVolume = volume * decayFactor * effectAudioSource.volume;

        // 创建新的AudioSource并播放音频
        AudioSource newAudioSource = Instantiate(effectAudioSource, transform);
        // The clone's name is the key the count above matches on.
        newAudioSource.name = audioClip.name;
        newAudioSource.clip = audioClip;
        newAudioSource.volume = adjustedVolume;
        // Pitch is pinned to 1 so the clip length waited on below matches the real playing time.
        newAudioSource.pitch = 1;
        newAudioSource.Play();

        // 注册新的AudioSource
        activeAudioSources.Add(newAudioSource);


        // 播放完成后移除AudioSource
        StartCoroutine(WaitForSoundToEnd(newAudioSource));
    }

    /// <summary>
    /// Realtime waiting keeps cleanup on schedule when Time.timeScale changes or is zero.
    /// </summary>
    private IEnumerator WaitForSoundToEnd(AudioSource audioSource)
    {
        // 等待音效播放完毕
        yield return new WaitForSecondsRealtime(audioSource.clip.length);

        // 移除AudioSource并销毁
        activeAudioSources.Remove(audioSource);
        Destroy(audioSource.gameObject);
    }




    // 角色语音
    public void PlayVoice(AudioClip audioClip, float volume = 1f)
    {
        // Setting the clip on the single voice source cuts off any voice already playing.
        VoiceAudioSource.clip = audioClip;
        VoiceAudioSource.Play();

        // 记录已经播放的语音
        LvVoices.Add(audioClip.name);
    }
}
