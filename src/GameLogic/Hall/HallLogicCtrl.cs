/*
 * Opens the hall window on every InitHall and, if NeedOpenMap was called since the last one, also
 * opens the map window on top.
 */
using UIFrameWork;

namespace GameLogic.Hall
{
    /// <summary>
    /// 大厅逻辑：打开大厅窗口；从关卡返回地图时再打开地图窗口
    /// </summary>
    public class HallLogicCtrl
    {
        private bool _needOpenMap;

        public void InitHall()
        {
            UIModule.Ins.PopUpWindow<HallWindow>();
            if (_needOpenMap)
            {
                // Cleared here so the map opens only once per request.
                _needOpenMap = false;
                UIModule.Ins.PopUpWindow<MapWindow>();
            }
        }

        //下次InitHall时同时打开地图窗口
        public void NeedOpenMap()
        {
            _needOpenMap = true;
        }
    }
}
