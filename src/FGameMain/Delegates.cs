using UnityEngine;

namespace FGameMain
{
    //带帧间隔的刷新回调（Update/FixedUpdate）
    public delegate void UpdateCallBack(float dt);

    //无参回调（LateUpdate/Dispose）
    public delegate void UpdateCallBackNoTime();

    //主相机切换回调
    public delegate void CameraCallBack(Camera camera);
}
