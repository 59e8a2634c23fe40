/*
 * Runs the tutorial scene. Start hides the picture and shows a prompt, and Init creates one entry
 * under Group for each tutorial name recorded in BagManager. UpdateTutorialShowPanel looks a name
 * up in TutorialInfoList, fills the title and text, and loads the matching picture from Resources.
 * The two buttons stop the music and load another scene.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class 教程管理器 : MonoBehaviour
{
    public static 教程管理器 Instance;//单例
    public GameObject Group;
    public Image image;
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Introduction;
    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        image.gameObject.SetActive(false);
        Name.text = null;
        Introduction.text = "点击卡片查看详细信息";
        Init();
    }
    public void Init()
    {
        // Only tutorials already recorded in BagManager, as UIManager.ShowTutorialEntries does
        // when one is shown in a level, appear here.
        foreach (string str in Singleton<BagManager>.Instance.currTutorial)
        {
            GameObject tutorial = Instantiate(Singleton<GameManager>.Instance.GameConf.教程条目, Group.transform);
            tutorial.GetComponent<教程条目>().Init(str);
        }
    }
    public void UpdateTutorialShowPanel(string tutorialInfoItemStr)
    {
        TutorialInfoItem tutorialInfoItem = null;
        // The loop does not break, so the last entry with a matching name is used. If none
        // matches, the item stays null, so the name must exist in the list.
        foreach (TutorialInfoItem item in Singleton<GameManager>.Instance.TutorialInfo.TutorialInfoList)
        {
            if (item.Name == tutorialInfoItemStr)
            {
                tutorialInfoItem = item;
            }
        }
        Name.text = tutorialInfoItem.Name;
        Introduction.text = tutorialInfoItem.Introduction;
        LoadImage(tutorialInfoItem.Name);
        // Activates this manager's own GameObject.
        gameObject.SetActive(true);
    }
    public void LoadImage(string str)
    {
        // The picture must be at "图片/UI/教程/" plus the tutorial name inside a Resources folder.
        // Resources.Load returns null when nothing is found there, and the image is still shown.
        Sprite sp = Resources.Load<Sprite>("图片/UI/教程/" + str);
        image.sprite = sp;
        image.gameObject.SetActive(true);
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
        StartCoroutine(Singleton<PlayerManager>.Instance.ShowLoading("地图"));
    }
}
