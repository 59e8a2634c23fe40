/*
 * After MiniGame_WindWalk, CreateAnemogranum runs after 1 second and then every 7 seconds. Each
 * run places a pooled 风种子 on a random grid cell and sets lineNum from the cell's Point.y.
 */
using UnityEngine;

public class 场地机关管理器 : MonoBehaviour
{
    public static 场地机关管理器 Instance;
    private void Awake()
    {
        Instance = this;
    }
    public void MiniGame_WindWalk()
    {
        InvokeRepeating(nameof(CreateAnemogranum), 1f, 7f);
    }
    void CreateAnemogranum()
    {
        var seed = Singleton<ObjectPoolManager>.Instance.GetObject(Singleton<GameManager>.Instance.GameConf.风种子.name, Singleton<GameManager>.Instance.GameConf.风种子).GetComponent<风种子>();
        var grid = 网格管理器.Instance.GridList[UnityEngine.Random.Range(0, 网格管理器.Instance.GridList.Count)];
        seed.transform.position = grid.Position;
        seed.lineNum = (int)grid.Point.y;
    }
   
}
