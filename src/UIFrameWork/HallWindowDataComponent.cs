/*
 * Keeps references to the hall screen's eight buttons and its version text, and connects each
 * button to its own handler on a HallWindow. Clicks reach the window only after InitComponent has
 * run. VersionText gets no handler and is only held here.
 */
using UIFrameWork;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UIFrameWork
{
    public class HallWindowDataComponent : MonoBehaviour
    {
        public Button EnterButton;
        public Button CharacterGalleryButton;
        public Button BestiaryButton;
        public Button WeaponButton;
        public Button InstructionButton;
        public Button ShopButton;
        public Button OptionButton;
        public Button ExitGameButton;
        public Text VersionText;

        public void InitComponent(WindowBase target)
        {
            // The cast throws InvalidCastException unless the target is a HallWindow, so this
            // component works only with that window type.
            var mWindow = (HallWindow)target;

            target.AddButtonClickListener(EnterButton, mWindow.OnEnterButtonClick);
            target.AddButtonClickListener(CharacterGalleryButton, mWindow.OnCharacterGalleryButtonClick);
            target.AddButtonClickListener(BestiaryButton, mWindow.OnBestiaryButtonClick);
            target.AddButtonClickListener(WeaponButton, mWindow.OnWeaponButtonClick);
            target.AddButtonClickListener(InstructionButton, mWindow.OnInstructionButtonClick);
            target.AddButtonClickListener(ShopButton, mWindow.OnShopButtonClick);
            target.AddButtonClickListener(OptionButton, mWindow.OnOptionButtonClick);
            target.AddButtonClickListener(ExitGameButton, mWindow.OnExitGameButtonClick);
        }

    }
}
