/*
 * Shop screen that lists goods from GameManager.ShopInfo, shows one good's details and sells it
 * for Mora held by BagManager. List rows are a template row and its clones, reused through a stack
 * pool. The list is built once in OnAwake. Clicking a row shows that good and records its id for
 * the buy button. Buying deducts Mora, records the good, grants it by type and saves. In the scene
 * named 关卡 the shop pauses time while open.
 */
using System.Collections.Generic;
using System.Linq;
using QFramework;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace UIFrameWork
{
    public class ShopWindow:WindowBase
    {
        public ShopWindowDataComponent dataCompt;
        /// <summary>
        /// Hidden items ready for reuse; _curItem holds the ones currently listed.
        /// </summary>
        private Stack<GameObject> _pool=new Stack<GameObject>();
        private List<GameObject> _curItem= new List<GameObject>();
        /// <summary>
        /// Id of the good in the detail panel. OnBuyBtnClick buys this one.
        /// </summary>
        private int _curGoodid;

        public override void OnAwake()
        {
            dataCompt = gameObject.GetComponent<ShopWindowDataComponent>();
            dataCompt.InitComponent(this);
            base.OnAwake();
            
            // RegisterWithInitValue also calls OnMoraChange with the current value, so the Mora
            // label is filled at once. OnDestroy unregisters both handlers.
            Singleton<BagManager>.Instance.MoraNum.RegisterWithInitValue(OnMoraChange);
            dataCompt.BuyBuyButton.onButtonClick.Register(OnBuyBtnClick);
            // InitPool runs before UpdateItem so the template row is handed out first rather than
            // staying visible beside its clones.
            InitPool();
            UpdateItem();
        }

        public override void OnShow()
        {            
            base.OnShow();
            if (SceneManager.GetActiveScene().name == "关卡")
            {
                Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.派蒙时停,1);
                // Setting timeScale to 0 pauses scaled-time gameplay. Among these methods, only
                // OnCloseButtonClick sets it back.
                Time.timeScale = 0;
            }
        }

        public override void OnHide()
        {
            base.OnHide();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            Singleton<BagManager>.Instance.MoraNum.UnRegister(OnMoraChange);
            dataCompt.BuyBuyButton.onButtonClick.UnRegister(OnBuyBtnClick);
        }

        private void UpdateItem()
        {
            // Hides rows from a previous build first. An empty or missing list then leaves no rows
            // and the detail panel unchanged.
            ReturnAllItem();
            var infos = Singleton<GameManager>.Instance.ShopInfo.ShopInfoList;
            if ( infos== null || infos.Count == 0)
                return;
            // The first good is shown in the detail panel by default.
            SetInfo(infos[0]);
            for (int i = 0; i < infos.Count; i++)
            {
                var item = GetItem().GetComponent<ShopItem>();
                item.SetItem(infos[i]);
                // The id is copied per iteration so each row's click handler looks up its own
                // good.
                var id = infos[i].Id;
                item.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
                {
                    SetInfo(Singleton<GameManager>.Instance.ShopInfo.ShopInfoList.First(p =>p.Id==id));
                });
            }
        }

        private void SetInfo(ShopInfoItem item)
        {
            dataCompt.NameText.text = item.Name;
            dataCompt.IntroductionText.text = item.Introduction;
            dataCompt.PriceText.text = string.Format("价格：{0}", item.price);
            dataCompt.GoodImage.sprite = item.image;
            _curGoodid = item.Id;
            
            // Goods already owned (matched by name) disable the button. Otherwise it is enabled
            // only if affordable: a price of 300 with 250 Mora disables it.
            if (Singleton<BagManager>.Instance.currGoods.Contains(item.Name))
            {
                dataCompt.BuyBuyButton.SetText("已购买");
                dataCompt.BuyBuyButton.enable = false;
            }
            else
            {
                dataCompt.BuyBuyButton.SetText("长按购买");
                if (item.price <= Singleton<BagManager>.Instance.MoraNum.Value)
                    dataCompt.BuyBuyButton.enable = true;
                else dataCompt.BuyBuyButton.enable = false;
            }
        }

        private void OnBuyBtnClick()
        {
            // The purchase sound plays before the checks, so it also sounds on a refused buy.
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.购买,1);
            var item = Singleton<GameManager>.Instance.ShopInfo.ShopInfoList.First(p =>p.Id==_curGoodid);
            // Ownership and price are rechecked against the current Mora. Either failing returns
            // with nothing changed.
            if (Singleton<BagManager>.Instance.currGoods.Contains(item.Name)||item.price > Singleton<BagManager>.Instance.MoraNum.Value)
                return;
            Singleton<BagManager>.Instance.MoraNum.Value-=item.price;
            Singleton<BagManager>.Instance.AddGood(item.Name);
            // Calling SetInfo after AddGood switches the button to its purchased state.
            SetInfo(item);
            switch (item.tpye)
            {
                case "角色":
                    // Character goods grant the card named without the 卡片 substring and pop up
                    // RewardWindow for it. Types outside these three cases are only recorded as
                    // owned goods.
                    Singleton<BagManager>.Instance.AddCharCard(item.Name.Replace("卡片",""));
                    UIModule.Ins.PopUpWindow<RewardWindow>().ShowCharaReward(item.Name.Replace("卡片",""));
                    break;
                case "武器":
                    Singleton<BagManager>.Instance.AddWeapon(item.Name);
                    break;
                case "命星":
                    Singleton<BagManager>.Instance.AddConstellation(item.Name);
                    break;
            }

            Singleton<BagManager>.Instance.SaveByJson();
        }
        
        private void OnMoraChange(int mora)
        {
            dataCompt.MoraText.text = mora.ToString();
        }

        private void InitPool()
        {
            // The template row itself enters the pool hidden. It is reused as the first row, and
            // later clones are copied from it.
            ReturnItem(dataCompt.ItemGameObject);
        }

        private GameObject GetItem()
        {
            GameObject item;
            if (_pool.Count > 0)
            {
                item = _pool.Pop();
            }
            else
            {
                // Clones go under the template's parent, the same list container.
                item = GameObject.Instantiate(dataCompt.ItemGameObject,dataCompt.ItemGameObject.transform.parent);
            }
            _curItem.Add(item);
            // Moving each row last keeps the on-screen order the same as ShopInfoList order.
            item.transform.SetAsLastSibling();
            item.SetActive(true);
            return item;
        }

        private void ReturnItem(GameObject item)
        {
            item.SetActive(false);
            _pool.Push(item);
        }

        private void ReturnAllItem()
        {
            for (int i = 0; i < _curItem.Count; i++)
            {
                ReturnItem(_curItem[i]);
            }
            // Clearing after the loop stops pooled rows from being returned twice on the next
            // rebuild.
            _curItem.Clear();
        }

        public void OnCloseButtonClick()
        {
            if (SceneManager.GetActiveScene().name == "关卡")
            {
                Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.派蒙时停取消,1);
                // Restores PlayerManager.TimeSpeed rather than 1, undoing the pause set in OnShow
                // for the same scene.
                Time.timeScale = Singleton<PlayerManager>.Instance.TimeSpeed;
            }
            HideWindow();
        }
    }
}
