/*
 * Shows a gallery of the player's owned characters, monsters or weapons as a list of clickable
 * cards, plus a detail panel for the selected card. The Show methods set the active category and
 * call UpdateItem. UpdateItem returns every card to a stack-based pool, then takes one card per
 * owned entry from the GameManager info list, filling it and wiring its click to the matching
 * Show*Info method. The first card built also fills the detail panel right away. In the scene
 * named "关卡", opening pauses the game by zeroing Time.timeScale, and the close button restores it
 * from PlayerManager.TimeSpeed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
namespace UIFrameWork
{
    public class GalleryWindow : WindowBase
    {
        /// <summary>
        /// Fetched in OnAwake. It holds the card template and the detail widgets that every other
        /// method reads.
        /// </summary>
        public GalleryWindowDataComponent dataCompt = null;
        /// <summary>
        /// Hidden cards ready for reuse. Seeded in InitPool with the template object itself, and
        /// refilled by ReturnItem.
        /// </summary>
        private Stack<GameObject> _pool = new Stack<GameObject>();
        /// <summary>
        /// Cards currently on screen, in display order. UpdateItem reads its count to spot the
        /// first card built.
        /// </summary>
        private List<GameObject> _curItem = new List<GameObject>();
        /// <summary>
        /// Starts as Character, the first enum value. UpdateItem sends any value other than Monster
        /// or Weapon to the character branch.
        /// </summary>
        private GalleryType _galleryType;

        public override void OnAwake()
        {
            // The data component has to be initialized before InitPool, because InitPool reads
            // dataCompt.ItemGameObject.
            dataCompt = gameObject.GetComponent<GalleryWindowDataComponent>();
            dataCompt.InitComponent(this);
            base.OnAwake();
            InitPool();
        }

        public override void OnShow()
        {
            base.OnShow();
            // The pause is undone only by OnCloseButtonClick, which repeats the same scene-name
            // check before restoring the time scale.
            if(SceneManager.GetActiveScene().name == "关卡") {
                Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.派蒙时停,1.0f);
                Time.timeScale = 0.0f;
            } 
        }

        public override void OnHide()
        {
            base.OnHide();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public enum GalleryType
        {
            Character,
            Monster,
            Weapon,
        }
        /// <summary>
        /// Each of these three setters rebuilds the whole card list, so calling one again after the
        /// bag changes refreshes the view.
        /// </summary>
        public void ShowCharacter() {
            _galleryType = GalleryType.Character;
            UpdateItem();
        }
        public void ShowMonster() {
            _galleryType = GalleryType.Monster;
            UpdateItem();
        }
        public void ShowWeapon() {
            _galleryType = GalleryType.Weapon;
            UpdateItem();
        }

        #region 物体池
        /// <summary>
        /// 初始化池
        /// </summary>
        private void InitPool() {
            // The template card becomes the first pooled object. The first GetItem reuses it, and
            // later calls clone it under the same parent.
            ReturnItem(dataCompt.ItemGameObject);
        }
        /// <summary>
        /// 隐藏显示信息
        /// </summary>
        private void HideOrShowInfo(bool isShow) {
            // Toggles all six detail widgets together, so the panel is either fully shown or fully
            // hidden.
            if (!isShow) {
                dataCompt.CardImage.SetVisible(false);
                dataCompt.NameText.SetVisible(false);
                dataCompt.CDText.SetVisible(false);
                dataCompt.PrimogemText.SetVisible(false);
                dataCompt.HpText.SetVisible(false);
                dataCompt.IntroductionText.SetVisible(false);
            } else {
                dataCompt.CardImage.SetVisible(true);
                dataCompt.NameText.SetVisible(true);
                dataCompt.CDText.SetVisible(true);
                dataCompt.PrimogemText.SetVisible(true);
                dataCompt.HpText.SetVisible(true);
                dataCompt.IntroductionText.SetVisible(true);

            }
        }
        /// <summary>
        /// 更新物体池
        /// </summary>
        private void UpdateItem() {
            // Every previous card is hidden and pooled first, so the _curItem.Count == 1 checks
            // below only fire for the first card of this rebuild.
            ReturnAllItem();
            #region 怪物
            if (_galleryType == GalleryType.Monster) {
                // A missing or empty master list blanks the detail panel instead of building
                // cards.
                if(Singleton<GameManager>.Instance.AkumaInfo.AkumaInfoList == null|| Singleton<GameManager>.Instance.AkumaInfo.AkumaInfoList.Count == 0) {
                    ShowVoidInfo();
                } else {
                    // The detail panel is shown only when the bag owns at least one monster.
                    // Otherwise the cards area stays empty and the panel is hidden.
                    HideOrShowInfo(Singleton<BagManager>.Instance.currAkuma.Count > 0);
                    for (int i = 0; i < Singleton<GameManager>.Instance.AkumaInfo.AkumaInfoList.Count; i++) {
                        // A card is built only for entries whose Name appears in the bag's owned
                        // set. The list order, not the bag order, decides card order.
                        if(Singleton<GameManager>.Instance.AkumaInfo.AkumaInfoList[i] == null || Singleton<BagManager>.Instance.currAkuma.Contains(Singleton<GameManager>.Instance.AkumaInfo.AkumaInfoList[i].Name)) {
                            GalleryItem item = GetItem().GetComponent<GalleryItem>();
                            AkumaInfoItem info = Singleton<GameManager>.Instance.AkumaInfo.AkumaInfoList[i];
                            // The card prefab is looked up by info.Id, and its child named "图片"
                            // supplies the sprite shown on the gallery card.
                            GameObject gameObject = Singleton<GameManager>.Instance.GameConf.AkumaCard[info.Id];
                            item.monster.SetActive(true);
                            item.charactar.SetActive(false);
                            item.monsterImg.sprite = gameObject.transform.Find("图片").GetComponent<Image>().sprite;
                            item.monsterName.text = info.Name;
                            Button button = item.GetComponent<Button>();
                            // Pooled cards keep their old Button listeners, so they are cleared
                            // before the new handler is added. Otherwise one click would fire
                            // handlers from earlier rebuilds.
                            button.onClick.RemoveAllListeners();
                            button.onClick.AddListener(()=>ShowMonsterInfo(item,info));
                            // Count is 1 right after GetItem adds the first card, so the first
                            // owned entry is preselected in the detail panel.
                            if (_curItem.Count == 1) {
                                ShowMonsterInfo(item, info);
                            }
                        }

                    } 
                }

            }
            #endregion
            #region 武器
            else if (_galleryType == GalleryType.Weapon) {
                if (Singleton<GameManager>.Instance.WeaponInfo.WeaponInfoList == null || Singleton<GameManager>.Instance.WeaponInfo.WeaponInfoList.Count == 0) {
                    ShowVoidInfo();
                } else {
                    HideOrShowInfo(Singleton<BagManager>.Instance.currWeapon.Count > 0);
                    for (int i = 0; i < Singleton<GameManager>.Instance.WeaponInfo.WeaponInfoList.Count; i++) {
                        if (Singleton<GameManager>.Instance.WeaponInfo.WeaponInfoList[i] == null || Singleton<BagManager>.Instance.currWeapon.Contains(Singleton<GameManager>.Instance.WeaponInfo.WeaponInfoList[i].Name)) {
                            GalleryItem item = GetItem().GetComponent<GalleryItem>();
                            WeaponInfoItem info = Singleton<GameManager>.Instance.WeaponInfo.WeaponInfoList[i];
                            item.monster.SetActive(true);
                            item.charactar.SetActive(false);
                            // Weapon sprites come from Resources by name rather than from a card
                            // prefab, e.g. a weapon named X loads path "图片/卡片/武器/" + X + "图片".
                            item.monsterImg.sprite = Resources.Load<Sprite>("图片/卡片/武器/" + info.Name + "图片");
                            item.monsterName.text = info.Name;
                            var button = item.GetComponent<Button>();
                            button.onClick.RemoveAllListeners();
                            button.onClick.AddListener(() => ShowWeaponInfo(item, info));
                            if (_curItem.Count == 1) {
                                ShowWeaponInfo(item, info);
                            }
                        }
                    }
                }
            }
            #endregion
            #region 角色
            else {
                if (Singleton<GameManager>.Instance.CharInfo.CharInfoList == null || Singleton<GameManager>.Instance.CharInfo.CharInfoList.Count == 0) {
                    ShowVoidInfo();
                } else {
                    HideOrShowInfo(Singleton<BagManager>.Instance.currCharacter.Count > 0);
                    for (int i = 0; i < Singleton<GameManager>.Instance.CharInfo.CharInfoList.Count; i++) {
                        if (Singleton<GameManager>.Instance.CharInfo.CharInfoList[i] == null || Singleton<BagManager>.Instance.currCharacter.Contains(Singleton<GameManager>.Instance.CharInfo.CharInfoList[i].Name)) {
                            GalleryItem item = GetItem().GetComponent<GalleryItem>();
                            CharInfoItem info = Singleton<GameManager>.Instance.CharInfo.CharInfoList[i];
                            GameObject gameObject = Singleton<GameManager>.Instance.GameConf.CharCard[info.Id];
                            item.monster.SetActive(false);
                            item.charactar.SetActive(true);
                            // The element icon is optional. If the prefab has no "元素图标" child or
                            // no Image on it, the sprite is null and the card's element image is
                            // hidden.
                            Sprite sprite = gameObject.transform.Find("元素图标")?.GetComponent<Image>()?.sprite;
                            if (sprite != null) {
                                item.charaElementImg.gameObject.SetActive(true);
                                item.charaElementImg.sprite = sprite;
                            } else {
                                item.charaElementImg.gameObject.SetActive(false);
                            }
                            item.charaImg.sprite = gameObject.transform.Find("图片").GetComponent<Image>().sprite;
                            Button button = item.GetComponent<Button>();
                            button.onClick.RemoveAllListeners();
                            button.onClick.AddListener(()=>ShowCharacterInfo(item, info));
                            if (_curItem.Count == 1) {
                                ShowCharacterInfo(item, info);
                            }
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// 点击卡片显示信息 怪物
        /// </summary>
        private void ShowMonsterInfo(GalleryItem item,AkumaInfoItem akumaInfoItem) {
            // The detail card is the first child of CardImage and reuses the GalleryItem layout.
            // Only one of its monster/charactar sub-objects is active at a time.
            GalleryItem galleryItem = dataCompt.CardImage.transform.GetChild(0).GetComponent<GalleryItem>();
            galleryItem.monster.SetActive(true);
            galleryItem.charactar.SetActive(false);
            galleryItem.monsterImg.sprite = item.monsterImg.sprite;
            dataCompt.NameText.text = akumaInfoItem.Name;
            dataCompt.IntroductionText.text = akumaInfoItem.Introduction;
            // The three stat labels are reused for monster fields: CDText shows max HP,
            // PrimogemText shows attack, and HpText shows speed as "Speed±SpeedFloat".
            dataCompt.CDText.text = "最大生命值：" + akumaInfoItem.MaxHp.ToString();
            dataCompt.PrimogemText.text = "攻击力：" + akumaInfoItem.Atk.ToString();
            dataCompt.HpText.text = "速度：" + akumaInfoItem.Speed.ToString() + "±" + akumaInfoItem.SpeedFloat.ToString();
        }
        /// <summary>
        /// 点击卡片显示信息 角色
        /// </summary>
        private void ShowCharacterInfo(GalleryItem item, CharInfoItem charInfoItem) {
            GalleryItem galleryItem = dataCompt.CardImage.transform.GetChild(0).GetComponent<GalleryItem>();
            galleryItem.monster.SetActive(false);
            galleryItem.charactar.SetActive(true);
            if (item.charaElementImg.gameObject.activeSelf) {
                galleryItem.charaElementImg.gameObject.SetActive(true);
                galleryItem.charaElementImg.sprite = item.charaElementImg.sprite;
            } else {
                galleryItem.charaElementImg.gameObject.SetActive(false);
            }
            galleryItem.charaImg.sprite = item.charaImg.sprite;
            dataCompt.NameText.text = charInfoItem.Name;
            dataCompt.IntroductionText.text = charInfoItem.Introduction;
            dataCompt.CDText.text = "冷却时间：" + charInfoItem.CD.ToString() + "秒";
            dataCompt.PrimogemText.text = "消耗原石：" + charInfoItem.Primogem.ToString();
            dataCompt.HpText.text = "最大生命值：" + charInfoItem.MaxHp.ToString();
        }
        /// <summary>
        /// 显示武器信息
        /// </summary>
        private void ShowWeaponInfo(GalleryItem item, WeaponInfoItem weaponInfoItem) {
            GalleryItem galleryItem = dataCompt.CardImage.transform.GetChild(0).GetComponent<GalleryItem>();
            galleryItem.monster.SetActive(true);
            galleryItem.charactar.SetActive(false);
            galleryItem.monsterImg.sprite = item.monsterImg.sprite;
            dataCompt.NameText.text = weaponInfoItem.Name;
            // Replaces the literal four-character sequence backslash r backslash n stored in the
            // data with a real newline. The stat labels are blanked because weapons have none.
            dataCompt.IntroductionText.text = weaponInfoItem.Introduction.Replace("\\r\\n", "\n");
            dataCompt.CDText.text = "";
            dataCompt.PrimogemText.text = "";
            dataCompt.HpText.text = "";
        }
        /// <summary>
        /// 显示空信息
        /// </summary>
        private void ShowVoidInfo() {
            // Hides both sub-layouts of the detail card and blanks the texts. The widget
            // visibility set by HideOrShowInfo is left as it was.
            GalleryItem galleryItem = dataCompt.CardImage.transform.GetChild(0).GetComponent<GalleryItem>();
            galleryItem.monster.SetActive(false);
            galleryItem.charactar.SetActive(false);
            dataCompt.NameText.text = "";
            dataCompt.IntroductionText.text = "";
            dataCompt.CDText.text = "";
            dataCompt.PrimogemText.text = "";
            dataCompt.HpText.text = "";
        }

        /// <summary>
        /// 获取元素
        /// </summary>
        private GameObject GetItem() {
            GameObject item;
            // Pops a pooled card if any. Otherwise it clones the template under the template's
            // parent, so new cards join the same layout.
            if (_pool.Count > 0) {
                item = _pool.Pop();
            } else {
                item = Instantiate(dataCompt.ItemGameObject, dataCompt.ItemGameObject.transform.parent);
            }
            _curItem.Add(item);
            // Moving each card to the end keeps on-screen order equal to build order, even for
            // reused cards.
            item.transform.SetAsLastSibling();
            item.SetActive(true);
            return item;
        }
        /// <summary>
        /// 返回物体
        /// </summary>
        private void ReturnItem(GameObject item) {
            // Hidden before pooling, so pooled cards never show.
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
            // The list is cleared after all cards are pooled. Clearing inside the loop would skip
            // entries.
            _curItem.Clear();
        }
        #endregion

        #region 按钮事件

        public void OnCloseButtonClick() {
            if (SceneManager.GetActiveScene().name == "关卡") {
                Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.派蒙时停取消, 1.0f);
                // Resumes at PlayerManager.TimeSpeed rather than 1, keeping whatever game speed
                // was in effect before the pause.
                Time.timeScale = Singleton<PlayerManager>.Instance.TimeSpeed;
            }
            HideWindow();
        }
        public void OnWeaponButtonClick() {
            ShowWeapon();
        }
        public void OnCharacterButtonClick() {
            ShowCharacter();
        }
        public void OnBestiaryButtonClick() {
            ShowMonster();
        }

        #endregion
    }

}
