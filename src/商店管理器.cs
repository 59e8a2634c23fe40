/*
 * Runs a shop screen. On start it fills a panel with one 商品 entry per item in GameManager's shop
 * list. UpdateGoodPanel shows the chosen item, and Buy spends mora from BagManager. Buy reads
 * shopItemName rather than a parameter, so that field must name the item before Buy is called. The
 * two return buttons start PlayerManager's ShowLoading coroutine on this component.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class 商店管理器 : MonoBehaviour
{
    public static 商店管理器 Instance;
    public GameObject Group;
    public Image image;
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Introduction;
    public Button BuyButton;
    public string shopItemName;

    public TextMeshProUGUI MoraNum;

    private void Awake() {
        // Instance is overwritten in each Awake, so it points at the shop that woke most recently.
        Instance=this;
    }

    private void Start() {
        image.gameObject.SetActive(false);
        Name.text = null;
        Introduction.text ="";
        MoraNum.text = BagManager.Instance.MoraNum.ToString();
        Init();
    }
    public void Init(){
        foreach(ShopInfoItem item in GameManager.Instance.ShopInfo.ShopInfoList){
            Instantiate(GameManager.Instance.GameConf.商品,Group.transform).GetComponent<商品>().Init(item.Name);
        }
    }

    public void UpdateGoodPanel(string shopInfoItemStr){
        //查找商品信息
        ShopInfoItem shopInfoItem = null;
        // The search keeps the last item whose name matches, not the first.
        foreach(ShopInfoItem item in GameManager.Instance.ShopInfo.ShopInfoList){
            if(item.Name == shopInfoItemStr){
                shopInfoItem = item;
            }
        }
        Name.text = shopInfoItem.Name;
        Introduction.text = shopInfoItem.Introduction+"\n"+"价格："+ shopInfoItem.price +"摩拉";
        LoadImage(shopInfoItem.Name);
        // Ownership is judged by name in BagManager.currGoods, so the button reads 已购买 for
        // anything already bought.
        if(BagManager.Instance.currGoods.Contains(shopInfoItemStr)){
            BuyButton.GetComponentInChildren<TextMeshProUGUI>().text="已购买";
        }
        else{
            BuyButton.GetComponentInChildren<TextMeshProUGUI>().text="购买";
        }
        this.gameObject.SetActive(true);
    }

    public void Buy(){
        if(!BagManager.Instance.currGoods.Contains(shopItemName)){
            ShopInfoItem shopInfoItem = null;
            foreach(ShopInfoItem item in GameManager.Instance.ShopInfo.ShopInfoList){
                if(item.Name == shopItemName){
                    shopInfoItem = item;
                }
            }
            // With too little mora nothing changes: there is no sound, no deduction, and the label
            // stays as it was.
            if(BagManager.Instance.MoraNum.Value>=shopInfoItem.price){
                BagManager.Instance.MoraNum.Value -= shopInfoItem.price;
                AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.购买);
                BagManager.Instance.currGoods.Add(shopItemName);
                MoraNum.text = BagManager.Instance.MoraNum.ToString();
                BuyButton.GetComponentInChildren<TextMeshProUGUI>().text="已购买";

                // Card items add a character card named by the item name with 卡片 removed, so "X卡片"
                // adds "X".
                if(shopItemName.Contains("卡片")){
                    BagManager.Instance.AddCharCard(shopItemName.Replace("卡片",""));
                }
            }
        }
    }


    public void LoadImage(string str)
    {
        Sprite s = Resources.Load<Sprite>("图片/UI/商品/"+str);
        image.sprite = s;
        image.gameObject.SetActive(true);
    }

    public void ReturnToStartButton()
    {
        AudioManager.Instance.StopBGM();
        AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.点击按钮);
        StartCoroutine(PlayerManager.Instance.ShowLoading("开始界面"));
    }

    public void ReturnToMapButton()
    {
        AudioManager.Instance.StopBGM();
        AudioManager.Instance.PlayEFAudio(GameManager.Instance.GameConf.点击按钮);
        StartCoroutine(PlayerManager.Instance.ShowLoading("地图"));
    }
}
