/*
 * Holds the instruction window's info image, texts, list and close button, and connects the close
 * button to an InstructionWindow.
 */
using UIFrameWork;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace UIFrameWork
{
    public class InstructionWindowDataComponent : MonoBehaviour
    {
        public Image InfoImageImage;
        public Text NameText;
        public Text IntroductionText;
        public ScrollRect ListScrollRect;
        public GameObject ItemGameObject;
        public Button CloseButton;

        /// <summary>
        /// Only the close button is bound.
        /// </summary>
        public void InitComponent(WindowBase target)
        {
            // If the target is any other WindowBase type, this cast throws InvalidCastException
            // before the listener is added.
            var mWindow = (InstructionWindow)target;

            target.AddButtonClickListener(CloseButton, mWindow.OnCloseButtonClick);
        }

    }
}
