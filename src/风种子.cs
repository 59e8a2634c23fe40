/*
 * A pooled wind seed launches a traveller who is not already flying into flight for flyTime
 * seconds. It returns to the pool on pickup, after lifeTime seconds, or at level end. Release also
 * drops the level-end callback, so a reused seed registers it only once.
 */
using UnityEngine;

/// <summary>
/// 御风而行小游戏中落在格子上的风种子：没在飞行的旅行者走到它所在的格子就拾取，随即乘风飞行一段时间
/// （飞行中可以攻击空中的魔物）；一段时间没人拾取便消散。关卡结束时收回
/// </summary>
public class 风种子 : MonoBehaviour
{
    public int lineNum;
    //拾取后飞行的秒数
    public int flyTime = 10;
    //落下后存在的秒数
    public float lifeTime = 14f;
    private float timer;

    private void OnEnable()
    {
        timer = 0;
        Singleton<LevelManager>.Instance.AddLevelOverActionLins(Release);
    }

    private void Update()
    {
        timer += Time.deltaTime;
        旅行者 travller = 角色管理器.Instance.travller;
        // Pickup needs the traveller's cell to be in the seed's row and the traveller to be within
        // half a cell width of the seed.
        if (travller != null && !travller.isFlying && travller.CurrGrid != null && (int)travller.CurrGrid.Point.y == lineNum
            && Vector2.Distance(travller.transform.position, transform.position) < 网格管理器.Instance.GridWidth / 2)
        {
            travller.Fly(flyTime);
            Release();
        }
        else if (timer >= lifeTime)
        {
            Release();
        }
    }

    private void Release()
    {
        Singleton<LevelManager>.Instance.RemoveLevelOverActionLins(Release);
        Singleton<ObjectPoolManager>.Instance.ReleaseObject(Singleton<GameManager>.Instance.GameConf.风种子.name, gameObject);
    }
}
