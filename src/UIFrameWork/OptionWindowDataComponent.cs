/*
 * Holds the option window's volume and difficulty texts, four sliders, three toggles and a close
 * button, and links the toggles and the button to an OptionWindow. None of the sliders gets a
 * listener here, so nothing in this component reacts to slider changes.
 */
using UIFrameWork;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Slider = UnityEngine.UI.Slider;
using Toggle = UnityEngine.UI.Toggle;

namespace UIFrameWork
{
    public class OptionWindowDataComponent : MonoBehaviour
    {
        public Text MusicNumText;
        public Text SoundEfNumText;
        public Text VoiceEfNumText;
        public Text DIfficultyNumText;
        public Slider BGMSliderSlider;
        public Slider EFSliderSlider;
        public Slider VoiceSliderSlider;
        public Slider ModeSliderSlider;
        public Toggle IsShowDamageToggle;
        public Toggle IsShowHpBarToggle;
        public Toggle IsWindowToggle;
        public Button CloseButton;

        public void InitComponent(WindowBase target)
        {
            var mWindow = (OptionWindow)target;

            // Toggles go through AddToggleClickListener rather than the button variant, and each
            // is tied to its own change handler on the window.
            target.AddToggleClickListener(IsShowDamageToggle, mWindow.OnIsShowDamageToggleChange);
            target.AddToggleClickListener(IsShowHpBarToggle, mWindow.OnIsShowHpBarToggleChange);
            target.AddToggleClickListener(IsWindowToggle, mWindow.OnIsWindowToggleChange);
            target.AddButtonClickListener(CloseButton, mWindow.OnCloseButtonClick);
        }

    }
}
