/*
 * Keeps the map window's scroll view, background, level container, buttons, difficulty slider and
 * text, and binds five buttons to a MapWindow. After InitComponent, clicks on endless, shop,
 * close, next-level and hard-mode call the window's handlers.
 */
using UIFrameWork;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Image = UnityEngine.UI.Image;
using Slider = UnityEngine.UI.Slider;

namespace UIFrameWork
{
    public class MapWindowDataComponent : MonoBehaviour
    {
        public ScrollRect LevelMapScrollRect;
        public GameObject BgGameObject;
        public Transform LevelsTransform;
        public Button Endless1Button;
        public Button ShopButton;
        public Button CloseButton;
        public Button MoveToNextLevelButton;
        public Button HardModeButton;
        public Slider ModeSliderSlider;
        public Text DIfficultyNumText;

        public void InitComponent(WindowBase target)
        {
            var mWindow = (MapWindow)target;

            // ModeSliderSlider and DIfficultyNumText get no listeners here. Only the buttons are
            // bound, each through the target's AddButtonClickListener.
            target.AddButtonClickListener(Endless1Button, mWindow.OnEndless1ButtonClick);
            target.AddButtonClickListener(ShopButton, mWindow.OnShopButtonClick);
            target.AddButtonClickListener(CloseButton, mWindow.OnCloseButtonClick);
            target.AddButtonClickListener(MoveToNextLevelButton, mWindow.OnMoveToNextLevelButtonClick);
            target.AddButtonClickListener(HardModeButton, mWindow.OnHardModeButtonClick);
        }

    }
}
