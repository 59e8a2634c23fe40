/*
 * Works out what a reward name is by checking, in order, the character table, the weapon table and
 * the traveller element list. Any other name is treated as a constellation. Each branch grants the
 * item through BagManager and builds the image and text, then progress is saved before the panel
 * is shown. Because of this order, a name that is in both the character and weapon tables is
 * granted only as a character.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 宝箱奖励面板：显示并解锁关卡奖励，关闭后显示胜利面板
/// </summary>
public class 奖励面板 : MonoBehaviour
{
    public Image image;
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Introduction;

    private static readonly List<string> TravllerElements = new List<string>() { "风", "岩", "雷", "草", "水", "火", "冰" };

    /// <summary>
    /// 按奖励的名字解锁：角色（角色信息表）、武器（武器信息表）、旅行者的元素，或命之座（商店中的命星）加一层；然后存档并显示
    /// </summary>
    public void BeforeShow(string rewardName)
    {
        GameManager game = Singleton<GameManager>.Instance;
        BagManager bag = Singleton<BagManager>.Instance;
        CharInfoItem chara = game.CharInfo.CharInfoList.Find(p => p.Name == rewardName);
        Sprite sprite = null;
        string introduction;
        if (chara != null)
        {
            bag.AddCharCard(rewardName);
            sprite = Resources.Load<Sprite>("图片/卡片/角色/" + rewardName);
            introduction = chara.RewardIntroduction;
            Singleton<AudioManager>.Instance.PlayVoice(Resources.Load<AudioClip>("音频/角色语音/" + rewardName + "初见"), 1f);
        }
        else if (game.WeaponInfo.WeaponInfoList.Exists(p => p.Name == rewardName))
        {
            bag.AddWeapon(rewardName);
            sprite = Resources.Load<Sprite>("图片/卡片/武器/" + rewardName + "图片");
            introduction = "获得武器：" + rewardName;
        }
        else if (TravllerElements.Contains(rewardName))
        {
            // An element the traveller already has is not added again, but the panel still reports
            // it as gained. This branch leaves the image empty.
            if (!bag.currTravller.Contains(rewardName))
            {
                bag.currTravller.Add(rewardName);
            }
            introduction = "旅行者获得元素：" + rewardName;
        }
        else
        {
            // The image comes from the shop entry of type 命星. If there is no such entry the panel
            // shows no image, but AddConstellation is still called.
            ShopInfoItem constellation = game.ShopInfo.ShopInfoList.Find(p => p.Name == rewardName && p.tpye == "命星");
            bag.AddConstellation(rewardName);
            sprite = constellation == null ? null : constellation.image;
            // The count is read after AddConstellation, so the text shows the new layer.
            introduction = "命之座「" + rewardName + "」提升至第" + bag.currConstellation[rewardName] + "层";
        }
        bag.SaveByJson();
        image.sprite = sprite;
        Name.text = rewardName;
        Introduction.text = introduction;
        Singleton<AudioManager>.Instance.PlayEFAudio(game.GameConf.弹窗弹出, 1f);
        gameObject.SetActive(true);
    }

    //绑定在 关闭按钮 上
    public void Close()
    {
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.弹窗收回, 1f);
        gameObject.SetActive(false);
        // Closing always opens the victory panel next.
        UIManager.Instance.VictoryPanel.Show();
    }
}
