using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// 本局已选择的Buff：一局是连续进行的关卡，离开关卡场景（回到大厅、地图等）时清空
/// </summary>
public class Buff管理器 : Singleton<Buff管理器>
{
    public List<string> buffList = new List<string>();

    protected override void Awake()
    {
        base.Awake();
        if (Instance != this)
        {
            return;
        }
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name != "关卡")
            {
                Instance.buffList.Clear();
            }
        };
    }
}
