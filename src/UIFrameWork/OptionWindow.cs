/*
 * Shows and edits game settings: three audio volumes, a four-step difficulty, two display toggles
 * and, on Windows player builds, a windowed-mode toggle. On show it copies the current values from
 * the AudioManager, PlayerManager and ScreenManager singletons into the widgets, then hooks the
 * four sliders. On hide it unhooks them. Each slider or toggle change writes straight back to its
 * singleton and refreshes its label. Every change except the window toggle then saves through
 * BagManager.SaveByJson.
 */
using System;
using QFramework;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace UIFrameWork
{
    public class OptionWindow : WindowBase
    {
        /// <summary>
        /// Widget references taken from the same GameObject in OnAwake. Every other method reaches
        /// the UI through this field.
        /// </summary>
        public OptionWindowDataComponent dataCompt;

        public override void OnAwake()
        {
            // The data component is fetched and initialised before base.OnAwake, so it is ready by
            // the time OnShow reads its sliders and labels.
            dataCompt = gameObject.GetComponent<OptionWindowDataComponent>();
            dataCompt.InitComponent(this);
            base.OnAwake();
        }

        public override void OnShow()
        {
            base.OnShow();
            // The sliders are filled before their listeners are added. OnHide removed the earlier
            // listeners, so loading the stored values here does not fire the Update handlers or
            // cause extra saves.
            ReadCurrentOption();
            dataCompt.BGMSliderSlider.onValueChanged.AddListener(UpdateBGMVolumes); //Slider 滑块拖拽后 获得值
            dataCompt.EFSliderSlider.onValueChanged.AddListener(UpdateEFVolumes); //Slider 滑块拖拽后 获得值
            dataCompt.VoiceSliderSlider.onValueChanged.AddListener(UpdateVoice); //Slider 滑块拖拽后 获得值
            dataCompt.ModeSliderSlider.onValueChanged.AddListener(UpdateMode);
            
            // The window-mode toggle is shown only in the Windows standalone player. The editor
            // and all other platforms hide it.
            if(Application.platform == RuntimePlatform.WindowsPlayer)
            {
                UGUIAgent.SetVisible(dataCompt.IsWindowToggle,true);
                dataCompt.IsWindowToggle.isOn = Singleton<ScreenManager>.Instance.GetCurrentWindowMode();
            }
            else
            {
                UGUIAgent.SetVisible(dataCompt.IsWindowToggle,false);
            }
        }

        public override void OnHide()
        {
            base.OnHide();
            // RemoveAllListeners clears the runtime listeners added in OnShow. This way they do
            // not pile up over repeated show and hide cycles.
            dataCompt.BGMSliderSlider.onValueChanged.RemoveAllListeners();
            dataCompt.EFSliderSlider.onValueChanged.RemoveAllListeners();
            dataCompt.VoiceSliderSlider.onValueChanged.RemoveAllListeners();
            dataCompt.ModeSliderSlider.onValueChanged.RemoveAllListeners();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Pulls the live volumes, difficulty and display flags from the singletons into the
        /// sliders, toggles and labels. OnShow calls it before hooking the sliders.
        /// </summary>
        public void ReadCurrentOption()
        {
            dataCompt.BGMSliderSlider.value = Singleton<AudioManager>.Instance.bgmAudioSource.volume;
            dataCompt.EFSliderSlider.value = Singleton<AudioManager>.Instance.effectAudioSource.volume;
            dataCompt.VoiceSliderSlider.value = Singleton<AudioManager>.Instance.VoiceAudioSource.volume;
            // Difficulty is stored as 1, 2.5 or 4, not as the slider step: 4 is step 4 with challengeMode, else step 3.
            dataCompt.ModeSliderSlider.value = Singleton<PlayerManager>.Instance.difficulty == 1 ? 1 : Singleton<PlayerManager>.Instance.difficulty == 2.5f ? 2 : Singleton<PlayerManager>.Instance.challengeMode ? 4 : 3;
            // Labels show each volume rounded to one decimal. For example, a volume of 0.46 is
            // displayed as 0.5.
            dataCompt.MusicNumText.text = Convert.ToSingle(Math.Round(Singleton<AudioManager>.Instance.bgmAudioSource.volume, 1)).ToString();
            dataCompt.SoundEfNumText.text = Convert.ToSingle(Math.Round(Singleton<AudioManager>.Instance.effectAudioSource.volume, 1)).ToString();
            dataCompt.VoiceEfNumText.text = Convert.ToSingle(Math.Round(Singleton<AudioManager>.Instance.VoiceAudioSource.volume, 1)).ToString();
            // Maps the stored difficulty back to its label. Any value other than 1, 2.5 or 4
            // matches no case and leaves the label as it was.
            switch (Singleton<PlayerManager>.Instance.difficulty)
            {
                case 1:
                    dataCompt.DIfficultyNumText.text = "简单";
                    break;
                case 2.5f:
                    dataCompt.DIfficultyNumText.text = "普通";
                    break;
                case 4:{
                    if (Singleton<PlayerManager>.Instance.challengeMode == false)
                        dataCompt.DIfficultyNumText.text = "困难";
                    else
                        dataCompt.DIfficultyNumText.text = "绝境";
                    break;
                }
            }
            dataCompt.IsShowDamageToggle.isOn = Singleton<PlayerManager>.Instance.showHurtNum;
            dataCompt.IsShowHpBarToggle.isOn = Singleton<PlayerManager>.Instance.showHealthBar;
        }

        /// <summary>
        /// value:为拖拽值 0 到 1
        /// </summary>
        private void UpdateBGMVolumes(float value)
        {
            // The AudioSource volume is set directly from the 0–1 slider value. The label is then
            // refreshed from the source rather than from the argument.
            Singleton<AudioManager>.Instance.bgmAudioSource.volume = value;
            dataCompt.MusicNumText.text = Convert.ToSingle(Math.Round(Singleton<AudioManager>.Instance.bgmAudioSource.volume, 1)).ToString();
            
            // The save runs on every value change while dragging, not once when the window closes.
            Singleton<BagManager>.Instance.SaveByJson();
        }
        
        /// <summary>
        /// Same pattern as UpdateBGMVolumes, applied to the effect source and its label.
        /// </summary>
        private void UpdateEFVolumes(float value)
        {
            Singleton<AudioManager>.Instance.effectAudioSource.volume = value;
            dataCompt.SoundEfNumText.text = Convert.ToSingle(Math.Round(Singleton<AudioManager>.Instance.effectAudioSource.volume, 1)).ToString();
             Singleton<BagManager>.Instance.SaveByJson();
        }
        
        /// <summary>
        /// Same pattern again, applied to the voice source and its label.
        /// </summary>
        private void UpdateVoice(float value)
        {
            Singleton<AudioManager>.Instance.VoiceAudioSource.volume = value;
            dataCompt.VoiceEfNumText.text = Convert.ToSingle(Math.Round(Singleton<AudioManager>.Instance.VoiceAudioSource.volume, 1)).ToString();
            Singleton<BagManager>.Instance.SaveByJson();
        }

        /// <summary>
        /// Slider steps 1 to 4 map to difficulty 1, 2.5, 4, and 4 with challengeMode. For example,
        /// step 4 sets difficulty 4 and challengeMode true. Any other value matches no case and
        /// only triggers the save.
        /// </summary>
        private void UpdateMode(float value)
        {
            switch (value)
            {
                case 1:
                {
                    Singleton<PlayerManager>.Instance.difficulty = 1;
                    Singleton<PlayerManager>.Instance.challengeMode = false;
                    dataCompt.DIfficultyNumText.text = "简单";
                    break;
                }
                case 2:
                {
                    Singleton<PlayerManager>.Instance.difficulty = 2.5f;
                    Singleton<PlayerManager>.Instance.challengeMode = false;
                    dataCompt.DIfficultyNumText.text = "普通";
                    break;
                }
                case 3:
                {
                    Singleton<PlayerManager>.Instance.difficulty = 4;
                    Singleton<PlayerManager>.Instance.challengeMode = false;
                    dataCompt.DIfficultyNumText.text = "困难";
                    break;
                }
                case 4:
                {
                    Singleton<PlayerManager>.Instance.difficulty = 4;
                    Singleton<PlayerManager>.Instance.challengeMode = true;
                    dataCompt.DIfficultyNumText.text = "绝境";
                    break;
                }
            }
            Singleton<BagManager>.Instance.SaveByJson();
        }

        /// <summary>
        /// The Toggle argument is not read. Only state is stored, followed by a save.
        /// </summary>
        public void OnIsShowDamageToggleChange(bool state, Toggle toggle)
        {
            Singleton<PlayerManager>.Instance.showHurtNum = state;
            Singleton<BagManager>.Instance.SaveByJson();
        }
        
        public void OnIsShowHpBarToggleChange(bool state, Toggle toggle)
        {
            Singleton<PlayerManager>.Instance.showHealthBar = state;
            Singleton<BagManager>.Instance.SaveByJson();
        }

        /// <summary>
        /// Hands the windowed-mode choice to ScreenManager. Unlike the other setters, it does not
        /// call SaveByJson here.
        /// </summary>
        public void OnIsWindowToggleChange(bool state, Toggle toggle)
        {
            Singleton<ScreenManager>.Instance.OnWindowToggleChanged(state);
        }

        public void OnCloseButtonClick()
        {
            HideWindow();
        }
    }
}
