/*
 * Works as the pause and settings panel. ShowESC opens or closes it with the settings content
 * shown, loading the slider positions, the rounded volume labels and the toggle icons from
 * AudioManager and PlayerManager. ShowSpace opens or closes it with that content hidden. In the
 * "关卡" scene both methods are blocked once the level has ended, and opening the panel freezes
 * Time.timeScale while closing it restores the player's chosen speed. The Update and Switch
 * methods write the widget values back into the shared AudioManager and PlayerManager singletons
 * and refresh their labels or icons.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class 设置面板 : MonoBehaviour
{
    public GameObject children;
    public Slider bgmSlider;
    public Slider effectSlider;
    public Slider modeSlider;
    public Slider voiceSlider;
    public TextMeshProUGUI bgmVolume;
    public TextMeshProUGUI effectVolume;
    public TextMeshProUGUI modeValue;
    public TextMeshProUGUI voiceVolume;
    public Button ShowHurtNumButton;
    public Button ShowHealthBarButton;

    public void ShowESC()
    {
        // Outside the "关卡" scene, this check is the only guard, and it passes unless the component
        // reports null.
        if (SceneManager.GetActiveScene().name != "关卡" && this == null)
        {
            return;
        }
        // In the "关卡" scene the panel cannot be opened or closed once the level is in the Defeat,
        // Victory or Out state.
        if (SceneManager.GetActiveScene().name == "关卡" && Singleton<LevelManager>.Instance.CurrLVState == LevelState.Defeat)
        {
            return;
        }
        if (SceneManager.GetActiveScene().name == "关卡" && Singleton<LevelManager>.Instance.CurrLVState == LevelState.Victory)
        {
            return;
        }
        if(SceneManager.GetActiveScene().name == "关卡" && Singleton<LevelManager>.Instance.CurrLVState == LevelState.Out)
        {
            return;
        }
        // The method toggles, so the same call both opens and closes the panel, and the settings
        // below are reloaded either way.
        gameObject.SetActive(!gameObject.activeSelf);
        // The settings content is always shown here, whereas ShowSpace hides it, so one panel
        // serves both as the settings menu and as a bare pause overlay.
        children.SetActive(true);

        bgmSlider.value = Singleton<AudioManager>.Instance.bgmAudioSource.volume;
        effectSlider.value = Singleton<AudioManager>.Instance.effectAudioSource.volume;
        
        voiceSlider.value = Singleton<AudioManager>.Instance.VoiceAudioSource.volume;


        // Labels show the volume rounded to one decimal place, so for example 0.34 displays as
        // "0.3".
        bgmVolume.text = Math.Round(Singleton<AudioManager>.Instance.bgmAudioSource.volume, 1).ToString();
        effectVolume.text = Math.Round(Singleton<AudioManager>.Instance.effectAudioSource.volume,1).ToString();
        voiceVolume.text = Math.Round(Singleton<AudioManager>.Instance.VoiceAudioSource.volume,1).ToString();


        // The button's child named "Icon" acts as a checkmark that mirrors the flag, and it must
        // exist because Find returns null otherwise.
        if (Singleton<PlayerManager>.Instance.showHurtNum)
        {
            ShowHurtNumButton.transform.Find("Icon").gameObject.SetActive(true);
        }
        else
        {
            ShowHurtNumButton.transform.Find("Icon").gameObject.SetActive(false);
        }
        if (Singleton<PlayerManager>.Instance.showHealthBar)
        {
            ShowHealthBarButton.transform.Find("Icon").gameObject.SetActive(true);
        }
        else
        {
            ShowHealthBarButton.transform.Find("Icon").gameObject.SetActive(false);
        }

        // Pausing applies only in the "关卡" scene, so elsewhere the panel toggles without touching
        // Time.timeScale.
        if (SceneManager.GetActiveScene().name != "关卡")
        {
            return;
        }
        // activeSelf is read after the toggle, so true means the panel was just opened.
        if (gameObject.activeSelf)
        {
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.派蒙时停);
            Time.timeScale = 0;
        }
        else
        {
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.派蒙时停取消);
            // Time is restored to PlayerManager.TimeSpeed rather than 1, which keeps any speed-up
            // the player had chosen.
            Time.timeScale = Singleton<PlayerManager>.Instance.TimeSpeed;
        }
    }
    public void ShowSpace()
    {
        // Unlike ShowESC, this overlay works only in the "关卡" scene and in no other.
        if (SceneManager.GetActiveScene().name != "关卡")
        {
            return;
        }
        if (Singleton<LevelManager>.Instance.CurrLVState == LevelState.Defeat)
        {
            return;
        }
        if (Singleton<LevelManager>.Instance.CurrLVState == LevelState.Victory)
        {
            return;
        }
        if (Singleton<LevelManager>.Instance.CurrLVState == LevelState.Out)
        {
            return;
        }
        gameObject.SetActive(!gameObject.activeSelf);
        children.SetActive(false);
        if (gameObject.activeSelf)
        {
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.派蒙时停);
            Time.timeScale = 0;
        }
        else
        {
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.派蒙时停取消);
            Time.timeScale = Singleton<PlayerManager>.Instance.TimeSpeed;
        }
    }

    /// <summary>
    /// The slider value is written to the audio source first, and the label is then read back from
    /// that source.
    /// </summary>
    public void UpdateBGMVolumes()
    {
        Singleton<AudioManager>.Instance.bgmAudioSource.volume = bgmSlider.value;
        bgmVolume.text = Math.Round(Singleton<AudioManager>.Instance.bgmAudioSource.volume, 1).ToString();
    }

    public void UpdateEFVolumes()
    {
        Singleton<AudioManager>.Instance.effectAudioSource.volume = effectSlider.value;
        effectVolume.text = Math.Round(Singleton<AudioManager>.Instance.effectAudioSource.volume, 1).ToString();
    }

    public void UpdateMode()
    {
        // The label comes from PlayerManager.difficulty, and modeSlider is not read here.
        modeValue.text = Singleton<PlayerManager>.Instance.difficulty.ToString();
    }
    
    public void UpdateVoice()
    {
        Singleton<AudioManager>.Instance.VoiceAudioSource.volume = voiceSlider.value;
        voiceVolume.text = Math.Round(Singleton<AudioManager>.Instance.VoiceAudioSource.volume, 1).ToString();
    }
    
    
    //伤害数值显示
    public void ShowHurtNumSwitch()
    {
        // Each call flips the shared flag and keeps the icon in step with the new value.
        if(Singleton<PlayerManager>.Instance.showHurtNum)
        {
            Singleton<PlayerManager>.Instance.showHurtNum = false;
            ShowHurtNumButton.transform.Find("Icon").gameObject.SetActive(false);
        }
        else
        {
            Singleton<PlayerManager>.Instance.showHurtNum = true;
            ShowHurtNumButton.transform.Find("Icon").gameObject.SetActive(true);
        }
    }
    

    //血条显示
    public void ShowHealthBarSwitch()
    {
        // This works the same way as ShowHurtNumSwitch, but for the showHealthBar flag.
        if(Singleton<PlayerManager>.Instance.showHealthBar)
        {
            Singleton<PlayerManager>.Instance.showHealthBar = false;
            ShowHealthBarButton.transform.Find("Icon").gameObject.SetActive(false);
        }
        else
        {
            Singleton<PlayerManager>.Instance.showHealthBar = true;
            ShowHealthBarButton.transform.Find("Icon").gameObject.SetActive(true);
        }
    }
}
