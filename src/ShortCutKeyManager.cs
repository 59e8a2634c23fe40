/*
 * Polls the keyboard every frame. Space and Escape open the two views of the settings panel, and
 * the right and left arrows pass speed 2 or 1 to ChangeTimeSpeed. The cheat keys that follow work
 * only in the editor or when GameManager.vip is set: F1 wins the level, F2 unlocks everything, F4
 * grants resources and readies the cards, F5 enters a test level, and F6 unlocks the map.
 * ChangeTimeSpeed acts only while the level state is Fight. It stores the speed in
 * PlayerManager.TimeSpeed, shows Speed2 only at double speed, and applies the speed to
 * Time.timeScale unless the game is paused.
 */
using GameLogic.Hall;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShortCutKeyManager : Singleton<ShortCutKeyManager>
{
    void Update()
    {
        // 设置窗口控制
        if (Input.GetKeyDown(KeyCode.Space))
        {
            UIManager.Instance.SetPanel.ShowSpace();
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UIManager.Instance.SetPanel.ShowESC();
        }

        // 速度调节快捷键
        if (Input.GetKeyDown(KeyCode.RightArrow))//向右键盘，双倍加速
        {
            ChangeTimeSpeed(2);
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            ChangeTimeSpeed(1);
        }
        #region 作弊码

        // The speed keys above are handled before this return, so they work for every player.
        if (!Application.isEditor && !Singleton<GameManager>.Instance.vip)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.F1))
        {
            Debug.Log("跳关");
            Singleton<LevelManager>.Instance.CurrLVState = LevelState.Victory;
        }
        if (Input.GetKeyDown(KeyCode.F2))
        {
            Debug.Log("解锁全部");
            Singleton<BagManager>.Instance.AddAll();
        }
        if (Input.GetKeyDown(KeyCode.F5))
        {
            Debug.Log("进入测试关");
            Singleton<LevelManager>.Instance.CurrLVState = LevelState.Out;
            Singleton<AudioManager>.Instance.StopBGM();
            Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.传送);
            // The test level is entered by setting the level id to -1 before loading the "关卡"
            // scene.
            Singleton<GameManager>.Instance.CurrLVID = -1;
            StartCoroutine(Singleton<PlayerManager>.Instance.ShowLoading("关卡"));
        }
        if (Input.GetKeyDown(KeyCode.F4))
        {
            Debug.Log("所有卡片解除冷却");
            Singleton<PlayerManager>.Instance.PrimogemNum += 10000;
            Singleton<BagManager>.Instance.MoraNum.Value += 10000;
            Singleton<PlayerManager>.Instance.ChargingValue = 1500;
            Singleton<LevelManager>.Instance.Score += 10000;
            // Puts every chosen card into the placeable state at once.
            foreach (角色卡片 c in UIManager.Instance.CardBar.ChosenCards)
            {
                c.CardState = CardState.CanPlace;
            }
            // noCDMode is toggled, so a second F4 press turns it off again while the granted
            // resources stay.
            UIManager.Instance.noCDMode = !UIManager.Instance.noCDMode;
        }
        if (Input.GetKeyDown(KeyCode.F6))
        {
            var map = UIFrameWork.UIModule.Ins.GetWindow<UIFrameWork.MapWindow>();
            // The null-conditional operator skips the call when GetWindow returns null.
            map?.UnlockAllLevel();
        }
        #endregion
    }

    public void ChangeTimeSpeed(int speed)
    {
        if (Singleton<LevelManager>.Instance.CurrLVState != LevelState.Fight)
        {
            return;
        }
        // A speed of 3 means "toggle": if the double-speed indicator is already shown the speed
        // drops to 1, otherwise it becomes 2.
        if (speed == 3)//摁空格，1和2的区分
        {
            if (UIManager.Instance.Speed2.activeSelf)
            {
                speed = 1;
            }
            else
            {
                speed = 2;
            }
        }
        // 统一速度控制逻辑
        Singleton<PlayerManager>.Instance.TimeSpeed = speed;
        UIManager.Instance.Speed2.SetActive(speed == 2);

        // A timeScale of 0 means paused. The stored speed and the indicator still change, but the
        // running time scale is left at 0.
        if (Time.timeScale != 0)// 避免暂停状态下修改
        {
            Time.timeScale = speed;
        }
    }
}
