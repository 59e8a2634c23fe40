/*
 * Wraps a uGUI Button so that clicks reach onButtonClick listeners only while enable is true.
 */
using QFramework;
using UnityEngine;
using UnityEngine.UI;

namespace UIFrameWork
{
    /// <summary>
    /// 购买按钮：同一物体上的Button被按下且enable为true时触发onButtonClick，SetText设置子物体上的文字
    /// </summary>
    public class BuyButton : MonoBehaviour
    {
        public EasyEvent onButtonClick { get; } = new EasyEvent();

        public bool enable { get; set; } = true;

        private void Awake()
        {
            // Hooked up in Awake, so the Button must be on the same object by then.
            GetComponent<Button>().onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            if (enable)
            {
                onButtonClick.Trigger();
            }
        }

        public void SetText(string text)
        {
            // Writes to the first Text found on this object or its children.
            GetComponentInChildren<Text>().text = text;
        }
    }
}
