/*
 * Shows the defeat screen: it picks a message from the level's completeness, plays a random voice
 * clip, hides the three buttons, activates the panel and starts two fade-in coroutines. The image
 * and dark overlay fade to 0.92 alpha while the text fades to full, which takes a few frames
 * longer. When the text fade ends, it stops scaled time and shows the buttons, so they appear only
 * after the fade.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class 失败面板 : MonoBehaviour
{
    public Image dark;
    public Image image;
    public TextMeshProUGUI text;
    public Image returnBT;
    public Image replayBT;
    public Image quitBT;
    public void Defeated()
    {

        // A positive Completeness selects the first message; zero or below selects the second.
        if (Singleton<LevelManager>.Instance.Completeness > 0)
        {
            text.text = "旅行者战败";
        }
        else
        {
            text.text = "地脉镇石被摧毁";
        }
        // Random.Range with int bounds excludes the upper bound, so the clip suffix is 1, 2 or 3.
        Singleton<AudioManager>.Instance.PlayVoice(Resources.Load<AudioClip>("音频/角色语音/派蒙提示语音/失败" + Random.Range(1, 4).ToString()), 1f);

        // All alphas are reset to zero before the panel is activated, so every defeat starts its
        // fade from fully transparent.
        image.color = new Color(1, 1, 1, 0);
        dark.color = new Color(0.1f, 0f, 0f, 0);
        text.color = new Color(1, 1, 1, 0);


        returnBT.gameObject.SetActive(false);
        replayBT.gameObject.SetActive(false);
        quitBT.gameObject.SetActive(false);

        this.gameObject.SetActive(true);
        StartCoroutine(ImageAndDarkColorEF());
        StartCoroutine(TextColorEF());

    }
    IEnumerator ImageAndDarkColorEF()
    {
        float imageNum = 0;
        // At 0.02 per frame, the loop stops after about 46 frames at alpha 0.92, so the image
        // stays slightly see-through.
        while (imageNum < 0.92f)
        {
            imageNum += 0.02f;
            image.color = new Color(1, 1, 1, imageNum);
            dark.color = new Color(0.1f, 0f, 0f, imageNum);
            yield return null;
        }


    }
    IEnumerator TextColorEF()
    {
        float textNum = 0;
        while (textNum < 1)
        {
            textNum += 0.02f;
            text.color = new Color(1, 1, 1, textNum);
            yield return null;
        }
        // Time is frozen only here, after the text is fully visible, so the fades run at normal
        // speed.
        Time.timeScale = 0;
        returnBT.gameObject.SetActive(true);
        replayBT.gameObject.SetActive(true);
        quitBT.gameObject.SetActive(true);
    }
}
