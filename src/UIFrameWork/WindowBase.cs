/*
 * Gives each UI window a show and hide cycle with a short scale-up when it opens. Show always
 * brings the window to the front, but only a hidden window is activated, gets OnShow and starts
 * the animation. The animation coroutine runs on FGameMain.GameWatch because the window is not a
 * MonoBehaviour. The counter _showVersion ties the steps together: Show and HideWindow both raise
 * it, and an older animation stops when it sees the change. gameObject and transform must be
 * assigned before either method is called.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UIFrameWork
{
    /// <summary>
    /// 窗口基类（普通类，不是MonoBehaviour）。由UIModule创建：OnAwake只调用一次，每次从隐藏变为显示时调用OnShow
    /// 并播放打开动画，动画结束调用OnShowAnimationEnd；HideWindow调用OnHide并隐藏窗口物体
    /// </summary>
    public abstract class WindowBase
    {
        private const float ShowAnimationTime = 0.2f;
        /// <summary>
        /// Every real Show and every real HideWindow raise this number. A running animation keeps
        /// the value it started with and stops once the two differ, so a hide, or a quick hide and
        /// re-show, cancels the earlier animation.
        /// </summary>
        private int _showVersion;

        public GameObject gameObject { get; set; }
        public Transform transform { get; set; }
        public bool Visible { get; private set; }

        public virtual void OnAwake()
        {
        }

        public virtual void OnShow()
        {
        }

        public virtual void OnHide()
        {
        }

        public virtual void OnDestroy()
        {
        }

        protected virtual void OnShowAnimationEnd()
        {
        }

        /// <summary>
        /// 置顶；已显示的窗口不再调用OnShow
        /// </summary>
        internal void Show()
        {
            transform.SetAsLastSibling();
            if (Visible)
            {
                return;
            }

            Visible = true;
            gameObject.SetActive(true);
            OnShow();
            FGameMain.GameWatch.StartCoroutine(PlayShowAnimation(++_showVersion));
        }

        public void HideWindow()
        {
            if (!Visible)
            {
                return;
            }

            Visible = false;
            _showVersion++;
            // Restores full scale, since a hide during the animation would otherwise leave the
            // scale somewhere between 0.8 and 1.
            transform.localScale = Vector3.one;
            OnHide();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// 0.2秒内从0.8倍放大到原大小（不受timeScale影响）；期间窗口被隐藏则中止，不调用OnShowAnimationEnd
        /// </summary>
        private IEnumerator PlayShowAnimation(int version)
        {
            float time = 0f;
            while (time < ShowAnimationTime)
            {
                // Example: after 0.1 s of unscaled time the scale is Lerp(0.8, 1, 0.5) = 0.9. At
                // time 0 the window already starts at 0.8.
                transform.localScale = Vector3.one * Mathf.Lerp(0.8f, 1f, time / ShowAnimationTime);
                yield return null;
                // Checked after each frame wait, so a HideWindow in that frame stops the animation
                // before it sets the scale again.
                if (version != _showVersion)
                {
                    yield break;
                }

                time += Time.unscaledDeltaTime;
            }

            transform.localScale = Vector3.one;
            OnShowAnimationEnd();
        }

        public void AddButtonClickListener(Button button, UnityAction action)
        {
            button.onClick.AddListener(action);
        }

        public void AddToggleClickListener(Toggle toggle, UnityAction<bool, Toggle> action)
        {
            // The listener is wrapped so the handler also gets the toggle that changed, which lets
            // one handler serve several toggles.
            toggle.onValueChanged.AddListener(isOn => action(isOn, toggle));
        }

        protected static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Object.Instantiate(original, parent);
        }
    }
}
