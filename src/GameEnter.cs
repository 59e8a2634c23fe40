/*
 * Boots the game once: the first instance sets up logging, GameWatch and the UI module, creates
 * the HallWorld and starts the hall, and quitting destroys that world.
 */
using FGameMain;
using GameLogic.Hall;
using UIFrameWork;
using UnityEngine;

public class GameEnter : MonoBehaviour
{
    public GameObject uiCamera = null;
    public GameObject UIRoot   = null;
    private static GameEnter _ins;

    private void Awake()
    {
        // A later instance keeps the first instance's setup, destroys its own UI root and only
        // re-runs InitHall.
        if (_ins != null)
        {
            Destroy(UIRoot);
            World.GetLogicCtrl<HallLogicCtrl>().InitHall();
            return;
        }

        _ins = this;

        Debuger.InitLog(new LogConfig
        {
            openLog       = true,
            openTime      = true,
            showThreadID  = true,
            showColorName = true,
            logSave       = true,
            showFPS       = true
        });

        //初始化
        FGameMain.GameWatch.Initialize();
        UIFrameWork.UIModule.Ins.Init();
        // Each new main camera reported by GameWatch becomes the UIModule canvas camera.
        FGameMain.GameWatch.AddCameraMainChangeCallBack((p) => { UIModule.Ins.SetCanvasCamera(p); });

        //接下来是游戏LunchScene逻辑

        WorldManager.CreateWorld<HallWorld>();
        World.GetLogicCtrl<HallLogicCtrl>().InitHall();
    }

    private void OnApplicationQuit()
    {
        WorldManager.DestroyWorld<HallWorld>();
    }
}
