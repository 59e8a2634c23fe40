/*
 * Keeps the shop window's goods image, name, introduction, price and MoraText texts, buy button,
 * list and close button, and connects the close button to a ShopWindow.
 */
using UIFrameWork;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace UIFrameWork
{
    public class ShopWindowDataComponent : MonoBehaviour
    {
        public Image GoodImage;
        public Text NameText;
        public Text IntroductionText;
        public Text PriceText;
        public BuyButton BuyBuyButton;
        public ScrollRect ListScrollRect;
        public GameObject ItemGameObject;
        public Text MoraText;
        public Button CloseButton;

        /// <summary>
        /// Only the close button is bound, and BuyBuyButton gets no listener here.
        /// </summary>
        public void InitComponent(WindowBase target)
        {
            // This cast throws InvalidCastException if the target is not a ShopWindow, so that
            // case stops before the listener is added.
            var mWindow = (ShopWindow)target;

            target.AddButtonClickListener(CloseButton, mWindow.OnCloseButtonClick);
        }

    }
}
