/*
 * Holds serialized references to the gallery window's card image, texts, list view, item object
 * and four buttons, and wires those buttons to a GalleryWindow. Once InitComponent has run, clicks
 * on close, character, bestiary or weapon call the window's matching handlers. The texts, image
 * and list get no handlers here.
 */
using UIFrameWork;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace UIFrameWork
{
    public class GalleryWindowDataComponent : MonoBehaviour
    {
        public Image CardImage;
        public Text NameText;
        public Text CDText;
        public Text PrimogemText;
        public Text HpText;
        public Text IntroductionText;
        public ScrollRect ListScrollRect;
        public GameObject ItemGameObject;
        public Button CloseButton;
        public Button CharacterButton;
        public Button BestiaryButton;
        public Button WeaponButton;

        public void InitComponent(WindowBase target)
        {
            // This explicit cast throws InvalidCastException if the target is not a GalleryWindow,
            // and it does so before any listener is added.
            var mWindow = (GalleryWindow)target;

            target.AddButtonClickListener(CloseButton, mWindow.OnCloseButtonClick);
            target.AddButtonClickListener(CharacterButton, mWindow.OnCharacterButtonClick);
            target.AddButtonClickListener(BestiaryButton, mWindow.OnBestiaryButtonClick);
            target.AddButtonClickListener(WeaponButton, mWindow.OnWeaponButtonClick);
        }

    }
}
