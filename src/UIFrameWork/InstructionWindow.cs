/*
 * Shows the tutorials the player has collected as a pooled list of buttons, one per name in
 * BagManager.currTutorial. Clicking a button looks that name up in the GameManager tutorial list
 * and fills the detail texts and image. The list is rebuilt on every OnShow, using the same pool
 * pattern as the gallery. In the scene named "关卡" the window pauses time when opened, and the
 * close button restores PlayerManager.TimeSpeed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
namespace UIFrameWork
{
    public class InstructionWindow : WindowBase
    {
        public InstructionWindowDataComponent dataCompt=null;
        private Stack<GameObject> _pool = new Stack<GameObject>();
        /// <summary>
        /// Buttons currently shown. ReturnAllItem hides and pools them before each rebuild.
        /// </summary>
        private List<GameObject> _curItem=new List<GameObject>();
        public override void OnAwake()
        {
            dataCompt = gameObject.GetComponent<InstructionWindowDataComponent>();
            dataCompt.InitComponent(this);
            base.OnAwake();
            // The template item becomes the first pooled object, so the list needs no separate
            // template.
            InitPool();
        }

        public override void OnShow()
        {
            base.OnShow();
            if (SceneManager.GetActiveScene().name == "关卡") {
                Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.派蒙时停, 1.0f);
                Time.timeScale = 0.0f;
            }
            // Rebuilt on every show, so tutorials gained since the last opening appear.
            UpdateItem();
        }

        public override void OnHide()
        {
            base.OnHide();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        #region 显示信息
        #region 对象池
        private void InitPool() {
            ReturnItem(dataCompt.ItemGameObject);
        }
        private void UpdateItem() {
            ReturnAllItem();
            for(int i=0;i< Singleton<BagManager>.Instance.currTutorial.Count; i++) {
                GameObject item = GetItem();
                // The button's label is its first child Text, set to the tutorial name that is
                // also used as the lookup key.
                item.GetComponentInChildren<Text>().text = Singleton<BagManager>.Instance.currTutorial[i];
                Button button = item.GetComponent<Button>();
                // Pooled buttons keep old listeners, so they are cleared before the new one is
                // added.
                button.onClick.RemoveAllListeners();
                // A per-iteration copy, so each lambda keeps its own name instead of sharing the
                // loop index.
                string name = Singleton<BagManager>.Instance.currTutorial[i];
                button.onClick.AddListener(()=>ShowInstruction(name));

            }
        }
        private void ShowInstruction(string name) {
            TutorialInfoItem  tutorialInfoItem = null;
            // Linear search by Name. The first matching tutorial wins.
            foreach(var item in Singleton<GameManager>.Instance.TutorialInfo.TutorialInfoList) {
                if(item.Name == name) {
                    tutorialInfoItem = item;
                    break;
                }
            }
            dataCompt.NameText.text = tutorialInfoItem.Name;
            dataCompt.IntroductionText.text = tutorialInfoItem.Introduction;
            // The image is loaded from Resources under "图片/UI/教程/" followed by the tutorial's
            // name, so image file names must match tutorial names.
            dataCompt.InfoImageImage.sprite =Resources.Load<Sprite>( "图片/UI/教程/"+tutorialInfoItem.Name);
            // The detail widgets are switched on only here, after the first tutorial is picked.
            dataCompt.NameText.gameObject.SetActive(true);
            dataCompt.IntroductionText.gameObject.SetActive(true);
            dataCompt.InfoImageImage.gameObject.SetActive(true);
        }

        /// <summary>
        /// 获取元素
        /// </summary>
        private GameObject GetItem() {
            GameObject item;
            if (_pool.Count > 0) {
                // Reuses a pooled button or clones the template under the template's parent.
                item = _pool.Pop();
            } else {
                item = Instantiate(dataCompt.ItemGameObject, dataCompt.ItemGameObject.transform.parent);
            }
            _curItem.Add(item);
            // Keeps sibling order equal to the currTutorial order.
            item.transform.SetAsLastSibling();
            item.SetActive(true);
            return item;
        }
        /// <summary>
        /// 返回物体
        /// </summary>
        private void ReturnItem(GameObject item) {
            item.SetActive(false);
            _pool.Push(item);

        }
        /// <summary>
        /// 返回所有物体
        /// </summary>
        private void ReturnAllItem() {
            for (int i = 0; i < _curItem.Count; i++) {
                ReturnItem(_curItem[i]);
            }
            _curItem.Clear();
        }
        #endregion
        #endregion
        #region 按钮事件
        public void OnCloseButtonClick() {
            if (SceneManager.GetActiveScene().name == "关卡") {
                Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.派蒙时停取消, 1.0f);
                Time.timeScale = Singleton<PlayerManager>.Instance.TimeSpeed;
            }
            HideWindow();
        }
        #endregion
    }
}
