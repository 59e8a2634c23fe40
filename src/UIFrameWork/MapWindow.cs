/*
 * Shows the level map, where each child of LevelsTransform that has a Button is a teleport point
 * for one level. GetCurrentLevel turns the bag's cleared level names into an index, and ShowLevels
 * reveals points up to that index, greying the newest. A hard-mode toggle switches which cleared
 * names count and which sprites load. A difficulty slider writes PlayerManager.difficulty and
 * challengeMode and saves. After the open animation, the map background's parent is tweened so the
 * current point is centred. Clicking a point starts its level through 地图场景管理器 and hides both this
 * window and the hall.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace UIFrameWork
{
    public class MapWindow : WindowBase
    {
        public MapWindowDataComponent dataCompt=null;

        #region  离散式老式进度条准备
        /// <summary>
        /// When true, only cleared names ending in '*' count toward progress, and hard-mode sprites
        /// are used.
        /// </summary>
        private bool isHardMode = false;
        /// <summary>
        /// Only children with a Button are kept, in child order. Their names are compared to level
        /// names in GetCurrentLevel.
        /// </summary>
        private List<Transform> _levelButtons = new List<Transform>();
        #endregion    

        public override void OnAwake()
        {
            dataCompt = gameObject.GetComponent<MapWindowDataComponent>();
            dataCompt.InitComponent(this);
            base.OnAwake();
            // Listeners are added once here, not on each show, so repeated openings don't stack
            // click handlers.
            SetLevelBtnClick();
        }

        public override void OnShow()
        {
            base.OnShow();
            ShowLevels();
            // The saved difficulty is applied to the slider before UpdateMode is attached. Setting
            // the value here therefore doesn't trigger UpdateMode or a save.
            ReadCurrentOption();
            // Paired with RemoveAllListeners in OnHide, so each show adds exactly one listener.
            dataCompt.ModeSliderSlider.onValueChanged.AddListener(UpdateMode);
            // The hard-mode toggle appears only once "1-20" is in the bag's level list.
            if (Singleton<BagManager>.Instance.currLevel.Any(p=>p=="1-20"))
                dataCompt.HardModeButton.SetVisible(true);
            else
                dataCompt.HardModeButton.SetVisible(false);

        }
        /// <summary>
        /// 加载所有传送点的button添加点击事件
        /// </summary>
        private void SetLevelBtnClick()
        {
            for(int i=0;i<dataCompt.LevelsTransform.transform.childCount;i++)
            {
                var item = dataCompt.LevelsTransform.transform.GetChild(i);
                if(item == null) continue;
                var btn = item.GetComponent<Button>();
                if(btn==null)continue;
                { 
                    _levelButtons.Add(item);
                    // The child index is what EnterGameLevel passes on as the level number.
                    var index=i;
                    btn.onClick.AddListener(()=>EnterGameLevel(index));//用局部变量index，避免闭包捕获循环变量i
                }
            }

        }
        /// <summary>
        /// 进入游戏
        /// </summary>
        private void EnterGameLevel(int level)
        {
            // Passes the child index of the clicked point straight to StartLV.
            地图场景管理器.StartLV(level);
            HideWindow();
            UIModule.Ins.HideWindow<HallWindow>();
        }
        /// <summary>
        /// 展示已开放的关卡
        /// </summary>
        private void ShowLevels()
        {
            // Points with index up to lv are visible, so with lv = 3, points 0 to 3 show and point
            // 3 is grey.
            var lv = GetCurrentLevel();
            for (int i = 0; i < _levelButtons.Count; i++)
            {
                var obj = dataCompt.LevelsTransform.transform.GetChild(i);
                if (i <= lv)
                {
                    obj.SetVisible(true);
                    if(obj.TryGetComponent<Image>( out Image img))
                    {
                        // Index 19 loads its own sprite, and every other index shares one. Each of
                        // the two has a hard-mode variant.
                        string lvPath = (isHardMode, i) switch
                        {
                            (true, 19) => "图片/UI/传送点/秘境1_绝境模式",
                            (true, _) => "图片/UI/传送点/传送锚点_绝境模式",
                            (false, 19) => "图片/UI/传送点/秘境1",
                            (false, _) => "图片/UI/传送点/传送锚点",
                        };
                        // The grey point is the next level after the highest one cleared. If
                        // GetCurrentLevel returned the button count, no index matches and all
                        // points are white.
                        if (i == lv)
                            img.color = Color.gray;
                        else
                            img.color = Color.white;
                        img.sprite = Resources.Load<Sprite>(lvPath);
                    }
                }
                else
                {
                    obj.SetVisible(false);
                }
                
            }
            UpdateEndless();
        }
        /// <summary>
        /// 更新无尽模式
        /// </summary>
        private void UpdateEndless()
        {
            if (Singleton<BagManager>.Instance.currLevel.Any(p => p == "1-20"))
                dataCompt.Endless1Button.SetVisible(true);
            else
                dataCompt.Endless1Button.SetVisible(false);
        }
        /// <summary>
        /// Finds the highest cleared "chapter-level" name and returns its button index plus one, or
        /// 0 when nothing qualifies. For example, {"1-1","1-3","1-2"} gives "1-3", and if the
        /// button named "1-3" is at index 2, the result is 3.
        /// </summary>
        private int GetCurrentLevel() {
            var last="";
            foreach(var item in Singleton<BagManager>.Instance.currLevel) {
                //绝境模式
                if (isHardMode)
                {
                    // Hard-mode entries are marked with a trailing '*', which is stripped before
                    // comparison, so "1-4*" is compared as "1-4".
                    if (item.Last() == '*')
                    {
                        var name = item.Replace("*", "");
                        if (string.IsNullOrEmpty(last))
                            last = name.Replace("*","");
                        else
                        {
                            var cps = last.Split('-');
                            var cpt = name.Split('-');
                            // Comparison is numeric on both parts, so "1-10" beats "1-9", whereas
                            // a string comparison would not. A pair that fails to parse leaves
                            // last unchanged.
                            if (cps.Length >= 2 && cpt.Length >= 2 &&
                                int.TryParse(cps[0], out int chapterStart) &&
                                int.TryParse(cps[1], out int levelStart) &&
                                int.TryParse(cpt[0], out int chapterTest) &&
                                int.TryParse(cpt[1], out int levelTest))
                            {
                                // Within one chapter the higher level wins. A higher chapter wins
                                // regardless of level.
                                if (chapterStart == chapterTest)
                                {
                                    if (levelStart < levelTest)
                                        last = name;
                                }
                                else if (chapterStart < chapterTest)
                                {
                                    last = name;
                                }
                            }
                        }
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(last))
                        last = item;
                    else
                    {
                        var cps = last.Split('-');
                        var cpt = item.Split('-');
                        if (cps.Length >= 2 && cpt.Length >= 2 &&
                            int.TryParse(cps[0], out int chapterStart) &&
                            int.TryParse(cps[1], out int levelStart) &&
                            int.TryParse(cpt[0], out int chapterTest) &&
                            int.TryParse(cpt[1], out int levelTest))
                        {
                            if (chapterStart == chapterTest)
                            {
                                if (levelStart < levelTest)
                                    last = item;
                            }
                            else if (chapterStart < chapterTest)
                            {
                                last = item;
                            }
                        }
                    }
                }
                
            }
            // No progress maps to 0, showing only the first point, in grey.
            if (string.IsNullOrEmpty(last))
            {
                return 0;
            }
            var chapter = 1;
            // Ends with i+1 for the button whose name equals last. If none matches, the loop runs
            // out and returns the button count.
            for (int i = 0; i < _levelButtons.Count; i++)
            {
                chapter = i + 1;
                if (_levelButtons[i].name == last)
                    break;
            }
            return chapter;
        }
        private void MoveToCurrentLevel(bool isEnter = false) {
            var lv = GetCurrentLevel();
            // With isEnter true, both positions are scaled by 1.2 before the offset is computed.
            var originPos = dataCompt.BgGameObject.transform.parent.position*(isEnter?1.2f:1f);
            Vector3 currPos;
            // An index past the last button is clamped to the last one, e.g. lv equal to the count
            // targets the final point.
            if (lv < _levelButtons.Count-1) {
                 currPos = _levelButtons[lv].transform.position*(isEnter ? 1.2f : 1f);
            } else {
                 currPos = _levelButtons[_levelButtons.Count - 1].transform.position * (isEnter ? 1.2f : 1f);
            }
            // The new parent position is origin minus the point's position plus the camera's x and
            // y. This shifts the map so the point lands where the parent started, offset by the
            // camera.
            currPos = new Vector3(originPos.x - currPos.x+Camera.main.transform.position.x, originPos.y - currPos.y + Camera.main.transform.position.y, currPos.z);
            // Stops any running tween first, so quick repeated moves don't fight each other.
            dataCompt.BgGameObject.transform.parent.DOKill();
            dataCompt.BgGameObject.transform.parent.DOMove(currPos, 0.3f);
        }
        /// <summary>
        /// 打开窗口后移动到当前关卡位置
        /// </summary>
        protected override void OnShowAnimationEnd() {
            MoveToCurrentLevel();
        }
        /// <summary>
        /// 解锁全部传送点
        /// </summary>
        public void UnlockAllLevel() {
            // Adds every configured level to the bag, then redraws the points so all of them
            // appear.
            foreach (LevelInfoItem item in Singleton<GameManager>.Instance.LevelInfo.LevelInfoList) {
                Singleton<BagManager>.Instance.AddLevel(item.Name);
            }
            ShowLevels();


        }
        /// <summary>
        /// 切换难度
        /// </summary>
        /// <param name="value">滑条的值</param>
        private void UpdateMode(float value)
        {
            // The slider is expected to give whole values 1 to 4. Values 3 and 4 share difficulty
            // 4, and only challengeMode tells them apart. A value matching no case changes nothing
            // but still saves.
            switch (value)
            {
                case 1:
                    {
                        Singleton<PlayerManager>.Instance.difficulty = 1f;
                        Singleton<PlayerManager>.Instance.challengeMode = false;
                        dataCompt.DIfficultyNumText.text = "简单";
                        break;
                    }
                case 2:
                    {
                        Singleton<PlayerManager>.Instance.difficulty = 2.5f;
                        Singleton<PlayerManager>.Instance.challengeMode = false;
                        dataCompt.DIfficultyNumText.text = "普通";
                        break;
                    }
                case 3:
                    {
                        Singleton<PlayerManager>.Instance.difficulty = 4f;
                        Singleton<PlayerManager>.Instance.challengeMode = false;
                        dataCompt.DIfficultyNumText.text = "困难";
                        break;
                    }
                case 4:
                    {
                        Singleton<PlayerManager>.Instance.difficulty = 4f;
                        Singleton<PlayerManager>.Instance.challengeMode = true;
                        dataCompt.DIfficultyNumText.text = "绝境";
                        break;
                    }
            }
            // Saves on every slider change.
            Singleton<BagManager>.Instance.SaveByJson();
        }
        /// <summary>
        /// 读取当前难度
        /// </summary>
        public void ReadCurrentOption()
        {
            // Reverses UpdateMode's mapping. Difficulty 4 maps to slider 3 or 4 depending on
            // challengeMode, and any other difficulty leaves the text and slider unchanged.
            switch (Singleton<PlayerManager>.Instance.difficulty)
            {
                case 1:
                    {
                        dataCompt.DIfficultyNumText.text = "简单";
                        dataCompt.ModeSliderSlider.value = 1f;
                        break;
                    }
                case 2.5f:
                    {
                        dataCompt.DIfficultyNumText.text = "普通";
                        dataCompt.ModeSliderSlider.value = 2f;
                        break;
                    }
                case 4:
                    {
                        dataCompt.DIfficultyNumText.text = Singleton<PlayerManager>.Instance.challengeMode ? "绝境" : "困难";
                        dataCompt.ModeSliderSlider.value = Singleton<PlayerManager>.Instance.challengeMode ? 4f : 3f;
                        break;
                    }
            }
        }

        public override void OnHide()
        {
            base.OnHide();
            // Drops the listener added in OnShow.
            dataCompt.ModeSliderSlider.onValueChanged.RemoveAllListeners();
        }


        public override void OnDestroy()
        {
            base.OnDestroy();
        }
        #region 按钮事件
        public void OnEndless1ButtonClick()
        {
            // Level number 1000 is passed to StartLV for the endless entry. The endless button is
            // only visible once "1-20" is cleared.
            地图场景管理器.StartLV(1000);
            HideWindow();
            UIModule.Ins.HideWindow<HallWindow>();
        }
        public void OnMoveToNextLevelButtonClick() {
            MoveToCurrentLevel(false);
        }
        public void OnHardModeButtonClick() {
            // Also writes challengeMode, so the choice carries into PlayerManager. ShowLevels then
            // recomputes progress from '*' names and swaps in the matching sprites.
            isHardMode=!isHardMode;
            Singleton<PlayerManager>.Instance.challengeMode = isHardMode;
            ShowLevels();
        }
        public void OnShopButtonClick() {
            if(Singleton<BagManager>.Instance.currLevel.Contains("1-12")) {
                UIModule.Ins.PopUpWindow<ShopWindow>();
            }
            
        }
        public void OnCloseButtonClick() {
            HideWindow();
        }
        #endregion
    }
}
