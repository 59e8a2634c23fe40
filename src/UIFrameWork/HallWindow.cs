/*
 * Runs the main hall menu: it shows the application version and opens the map, gallery,
 * instruction, option and shop windows through UIModule. The gallery buttons pop up the
 * GalleryWindow and then pick its category on the returned instance. The shop opens only once the
 * bag's level list contains "1-12".
 */
using UnityEngine;

namespace UIFrameWork
{
    public class HallWindow : WindowBase
    {
        public HallWindowDataComponent dataCompt = null;

        public override void OnAwake()
        {
            dataCompt = gameObject.GetComponent<HallWindowDataComponent>();
            dataCompt.InitComponent(this);
            base.OnAwake();
            // Application.version is read from player settings, e.g. "1.0" renders as "v1.0".
            dataCompt.VersionText.text = "v" + Application.version;
        }

        public override void OnShow()
        {
            base.OnShow();
        }

        public override void OnHide()
        {
            base.OnHide();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        #region 按钮事件
        public void OnEnterButtonClick() {
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.开门, 1.0f);
            UIModule.Ins.PopUpWindow<MapWindow>();
        }

        public void OnCharacterGalleryButtonClick() {
            // PopUpWindow returns the window instance, so the category is chosen after the window
            // is shown.
            UIModule.Ins.PopUpWindow<GalleryWindow>().ShowCharacter();
        }
        public void OnWeaponButtonClick() {
            UIModule.Ins.PopUpWindow<GalleryWindow>().ShowWeapon();
        }
        public void OnBestiaryButtonClick() {
            UIModule.Ins.PopUpWindow<GalleryWindow>().ShowMonster();
        }
        public void OnInstructionButtonClick() {
            UIModule.Ins.PopUpWindow<InstructionWindow>();
        }
        public void OnShopButtonClick() {
            // Clicks before "1-12" is in the bag's level list do nothing.
            if(Singleton<BagManager>.Instance.currLevel.Contains("1-12")) {
                UIModule.Ins.PopUpWindow<ShopWindow>();
            }
        }
        public void OnOptionButtonClick() {
            UIModule.Ins.PopUpWindow<OptionWindow>();
        }
        public void OnExitGameButtonClick() {
            Application.Quit();
        }

        #endregion
    }
}
