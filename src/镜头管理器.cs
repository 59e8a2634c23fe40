/*
 * Pans the camera between a left resting spot at x = -1 and a right spot at x = 2.5 around team
 * setup. StartMove pans right; when that pan ends, DoMove routes by the level's Mode text, either
 * opening team configuration and the card bar or calling MoveForLVStartBack at once, and shows
 * tutorials on some levels. MoveForLVStartBack stores the newly chosen cards, pans left and, on
 * arrival, sets the level state to Prepare. TriggerShake records a duration, an intensity and a
 * start position.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class 镜头管理器 : MonoBehaviour
{
    public static 镜头管理器 Instance;

    /// <summary>
    /// Shared by both directions and reassigned before each pan.
    /// </summary>
    private float speed;

    private void Awake()
    {
        Instance = this;
        transform.position = new Vector3(-1, 0, -10);
    }
    public void StartMove()
    {
        // Test mode pans three times as fast.
        if (!Singleton<GameManager>.Instance.test)
            speed = 10;
        else
            speed = 30;

        StartCoroutine(DoMove(2.5f, speed, true));
    }

    IEnumerator DoMove(float targetPosX, float speed, bool isToRight)
    {
        Vector3 target = new Vector3(targetPosX, transform.position.y, -10);

        // Compares only x and y and stops within 0.005 units; z is held at -10.
        while (Vector2.Distance(target, new Vector2(transform.position.x, transform.position.y)) > 0.005f)
        {
            // The camera holds still while the game is paused; otherwise it steps by unscaled
            // time, so slow motion does not slow the pan.
            if (Time.timeScale > 0)
            {
                // Eased approach: at 60 fps with speed 10, progress = (1/60)*10/2 ≈ 0.083, so each
                // frame closes about 8% of the remaining gap; Clamp01 keeps a long frame from
                // overshooting.
                float progress = Mathf.Clamp01(Time.unscaledDeltaTime * speed / 2);
                // 分段插值，拆解帧间隔
                transform.position = Vector3.Lerp(transform.position, target, progress);
            }

            yield return null;
        }

        // 移动结束后的函数
        if (isToRight)
        {

            // Each mode check is a separate if, so a Mode string containing several tags runs
            // every matching block.
            if (Singleton<LevelManager>.Instance.levelInfoItem.Mode.Contains("普通"))
            {

                Singleton<LevelManager>.Instance.CurrLVState = LevelState.TeamConf;
                UIManager.Instance.TeamConfPanel.Show(true);
                UIManager.Instance.CardBar.Show(true);
            }

            if (Singleton<LevelManager>.Instance.levelInfoItem.Mode.Contains("全因敌制宜"))
            {

                //先选能选的卡
                UIManager.Instance.TeamConfPanel.ChooseCardsByLevel(Singleton<ModeManager>.Instance.GetCards());

                // These modes skip manual team setup and pan straight back to the left.
                MoveForLVStartBack();

            }
            if (Singleton<LevelManager>.Instance.levelInfoItem.Mode.Contains("传送带"))
            {


                MoveForLVStartBack();

            }

            if (Singleton<LevelManager>.Instance.levelInfoItem.Mode.Contains("坚不可摧"))
            {
                // The primogem count comes from ModeManager before the same team setup that 普通
                // shows.
                Singleton<PlayerManager>.Instance.PrimogemNum = Singleton<ModeManager>.Instance.GetPrimogemNum();
                Singleton<LevelManager>.Instance.CurrLVState = LevelState.TeamConf;
                UIManager.Instance.TeamConfPanel.Show(true);
                UIManager.Instance.CardBar.Show(true);

            }

            if (Singleton<LevelManager>.Instance.levelInfoItem.Mode.Contains("半因敌制宜"))
            {

                //先选能选的卡
                UIManager.Instance.TeamConfPanel.ChooseCardsByLevel(Singleton<ModeManager>.Instance.GetCards());

                Singleton<LevelManager>.Instance.CurrLVState = LevelState.TeamConf;
                UIManager.Instance.TeamConfPanel.Show(true);
                UIManager.Instance.CardBar.Show(true);

            }

            // Tutorial topics for specific levels, opened after the mode handling above.
            if (Singleton<LevelManager>.Instance.currLevelName == "1-2")
            {

                UIManager.Instance.TutorialPanel.Show("队伍配置", false);

            }
            if (Singleton<LevelManager>.Instance.currLevelName == "1-4")
            {

                UIManager.Instance.TutorialPanel.Show("元素共鸣", false);

            }
            if (Singleton<LevelManager>.Instance.currLevelName == "1-14")
            {

                UIManager.Instance.TutorialPanel.Show("武器", false);

            }
        }
        else
        {
            // Arriving at the left spot ends the return pan that MoveForLVStartBack started.
            Singleton<LevelManager>.Instance.CurrLVState = LevelState.Prepare;
        }
    }

    //无需选择角色，进入出发
    public void MoveForLVStartBack()
    {
        // Does nothing while the team panel is animating or after the fight has begun.
        if (UIManager.Instance.TeamConfPanel.isMoving)
        {
            return;
        }
        if (Singleton<LevelManager>.Instance.CurrLVState == LevelState.Fight)
            return;

        // The newly chosen cards become LastCards and NewCards starts over as an empty list.
        Singleton<PlayerManager>.Instance.LastCards = Singleton<PlayerManager>.Instance.NewCards;
        Singleton<PlayerManager>.Instance.NewCards = new List<int>();

        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.点击按钮, 1);

        // Stays MoveToLeft until DoMove sets Prepare on arrival.
        Singleton<LevelManager>.Instance.CurrLVState = LevelState.MoveToLeft;

        if (!Singleton<GameManager>.Instance.test)
            speed = 10;
        else
            speed = 30;
        StartCoroutine(DoMove(-1, speed, false));
    }





    private float shakeDuration = 0f;
    private float shakeIntensity = 0.7f;
    /// <summary>
    /// Local position captured on enable and again at each TriggerShake.
    /// </summary>
    private Vector3 originalPosition;
    private float dampingSpeed = 1f;

    private void OnEnable()
    {
        originalPosition = transform.localPosition;
    }

    void Update()
    {

    }

    // 触发震动的方法
    public void TriggerShake(float duration, float intensity)
    {
        shakeDuration = duration;
        shakeIntensity = intensity;
        originalPosition = transform.localPosition; // 记录震动开始时的位置
    }


}
