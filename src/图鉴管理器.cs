/*
 * Drives the guide scene for Akuma or character cards, chosen by PlayerManager.akumaOrCharGuide.
 * Start resets the detail panel to the card back and a prompt, then Init fills the Group grid.
 * Init first creates one blank slot per info entry, named "Card" plus its list index, then places
 * the real card prefab into slot "Card"+Id for each entry the player owns in BagManager.
 * UpdateCharShowPanel and UpdateAkumaShowPanel fill the detail panel from a sprite and an info
 * item. The two buttons stop the music and load another scene.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class 图鉴管理器 : MonoBehaviour
{
    public static 图鉴管理器 Instance;//单例
    public GameObject Group;
    public GameObject image;
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Introduction;
    public TextMeshProUGUI CD;
    public TextMeshProUGUI 原石;
    public TextMeshProUGUI Hp;
    public Sprite 牌背;
    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        image.GetComponent<Image>().sprite = 牌背;
        Name.text = null;
        Introduction.text = "点击卡片查看详细信息";
        CD.text = null;
        原石.text = null;
        Hp.text = null;
        Init();
    }
    public void Init()
    {
        if (Singleton<PlayerManager>.Instance.akumaOrCharGuide)//阿库马图鉴
        {
            // Slots are named by list index but looked up by item.Id, so each Id must equal its
            // entry's position in the list for its slot to be found.
            for (int i = 0; i < Singleton<GameManager>.Instance.AkumaInfo.AkumaInfoList.Count; i++)
            {
                GameObject card = Instantiate(Singleton<GameManager>.Instance.GameConf.空白卡片);
                // Passing false keeps the prefab's local layout values instead of keeping its
                // world position under the grid.
                card.transform.SetParent(Group.transform, false);
                card.name = "Card" + i;
            }
            foreach (AkumaInfoItem item in Singleton<GameManager>.Instance.AkumaInfo.AkumaInfoList)
            {
                if (Singleton<BagManager>.Instance.currAkuma.Contains(item.Name))
                {
                    GameObject card = Instantiate(Singleton<GameManager>.Instance.GameConf.AkumaCard[item.Id], Group.transform.Find("Card" + item.Id));
                    // Zeroing the local position centres the card inside its slot.
                    card.transform.localPosition = Vector3.zero;
                }
            }
            // Akuma cards sit with no gap; character cards get 12 units of horizontal spacing.
            Group.GetComponent<GridLayoutGroup>().spacing = Vector2.zero;
        }
        else
        {
            for (int i = 0; i < Singleton<GameManager>.Instance.CharInfo.CharInfoList.Count; i++)
            {
                GameObject card = Instantiate(Singleton<GameManager>.Instance.GameConf.空白卡片);
                card.transform.SetParent(Group.transform, false);
                card.name = "Card" + i;
            }
            foreach (CharInfoItem item in Singleton<GameManager>.Instance.CharInfo.CharInfoList)
            {
                if (Singleton<BagManager>.Instance.currCharacter.Contains(item.Name))
                {
                    GameObject card = Instantiate(Singleton<GameManager>.Instance.GameConf.CharCard[item.Id], Group.transform.Find("Card" + item.Id));
                    // The cooldown overlays are removed from guide cards; Destroy takes effect at
                    // the end of the frame.
                    Destroy(card.transform.Find("Mask_CD").gameObject);
                    Destroy(card.transform.Find("Mask_CDTime").gameObject);
                    card.transform.localPosition = Vector3.zero;
                }
            }
            Group.GetComponent<GridLayoutGroup>().spacing = new Vector2(12, 0);
        }
    }
    public void UpdateCharShowPanel(Sprite sp, CharInfoItem charInfoItem)
    {
        image.GetComponent<Image>().sprite = sp;
        Name.text = charInfoItem.Name;
        Introduction.text = charInfoItem.Introduction;
        CD.text = "冷却时间：" + charInfoItem.CD + "秒";
        原石.text = "消耗原石：" + charInfoItem.Primogem;
        Hp.text = "最大生命值：" + charInfoItem.MaxHp;
    }
    public void UpdateAkumaShowPanel(Sprite sp, AkumaInfoItem akumaInfoItem)
    {
        image.GetComponent<Image>().sprite = sp;
        Name.text = akumaInfoItem.Name;
        Introduction.text = akumaInfoItem.Introduction;
        // The Akuma view reuses the CD, 原石 and Hp text fields for max HP, attack and speed, so the
        // field names do not match what they show here.
        CD.text = "最大生命值：" + akumaInfoItem.MaxHp;
        原石.text = "攻击力：" + akumaInfoItem.Atk;
        // For example, Speed 2 and SpeedFloat 0.5 display as "速度：2±0.5".
        Hp.text = "速度：" + akumaInfoItem.Speed + "±" + akumaInfoItem.SpeedFloat;
    }
    public void ReturnToStartButton()
    {
        Singleton<AudioManager>.Instance.StopBGM();
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.点击按钮);
        StartCoroutine(Singleton<PlayerManager>.Instance.ShowLoading("开始界面"));
    }
    public void ReturnToMapButton()
    {
        Singleton<AudioManager>.Instance.StopBGM();
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.点击按钮);
        // Unlike UIManager's map button, this loads the "地图" scene directly.
        StartCoroutine(Singleton<PlayerManager>.Instance.ShowLoading("地图"));
    }
}
