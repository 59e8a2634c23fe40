/*
 * Popup that presents a newly obtained character. ShopWindow opens it through UIModule.PopUpWindow
 * and calls ShowCharaReward with the character's name. That method fills the introduction, name
 * and avatar and plays the character's voice line.
 */
using System.Linq;
using QFramework;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace UIFrameWork
{
    public class RewardWindow:WindowBase
    {
        public RewardWindowDataComponent dataCompt;

        public override void OnAwake()
        {
            dataCompt = gameObject.GetComponent<RewardWindowDataComponent>();
            dataCompt.InitComponent(this);
            base.OnAwake();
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

        /// <summary>
        /// Looks the name up in GameManager's character list. An unknown name returns before any UI
        /// change, leaving the previous content shown. Voice and avatar are loaded from Resources
        /// by paths built from the name.
        /// </summary>
        public void ShowCharaReward(string charaName)
        {
            Debug.Log(charaName);
            var chara = Singleton<GameManager>.Instance.CharInfo.CharInfoList.FirstOrDefault(p => p.Name == charaName);
            if (chara == null)
            {
                return;
            }
            AudioClip chaData =
                Resources.Load<AudioClip>("音频/角色语音/" + charaName+"初见");//加载名字为charaname的音频
            // A missing voice clip is skipped. When found, it plays at the current voice volume.
            if (chaData != null)
            {
                Singleton<AudioManager>.Instance.PlayVoice(chaData,Singleton<AudioManager>.Instance.VoiceAudioSource.volume);
            }
            dataCompt.IntroductionTextMeshProUGUI.text = chara.RewardIntroduction;
            dataCompt.NameTextMeshProUGUI.text = charaName;
            dataCompt.AvatarImage.sprite = Resources.Load<Sprite>("图片/卡片/角色/" + charaName);
        }

        public void OnCloseButtonClick()
        {
            HideWindow();
        }
    }
}
