/*
 * Holds the reward popup's avatar image, two TextMeshPro texts and close button, and ties the
 * close button to a RewardWindow.
 */
using TMPro;
using UIFrameWork;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace UIFrameWork
{
    public class RewardWindowDataComponent : MonoBehaviour
    {
        public Image AvatarImage;
        public TextMeshProUGUI NameTextMeshProUGUI;
        public TextMeshProUGUI IntroductionTextMeshProUGUI;
        public Button CloseButton;

        /// <summary>
        /// Only the close button is bound.
        /// </summary>
        public void InitComponent(WindowBase target)
        {
            // This cast throws InvalidCastException if the target is not a RewardWindow.
            var mWindow = (RewardWindow)target;

            target.AddButtonClickListener(CloseButton, mWindow.OnCloseButtonClick);
        }

    }
}
