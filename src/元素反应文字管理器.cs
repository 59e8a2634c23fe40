/*
 * Spawns a reaction label at a world position under the UI's "血条" child, then has UIManager show
 * the tutorial entry named "元素反应·" plus the reaction.
 */
using UnityEngine;

public class 元素反应文字管理器 : MonoBehaviour
{
    public static 元素反应文字管理器 Instance;
    public GameObject Text;
    
    private void Awake()
    {
        Instance = this;
    }
    public void ShowText(string reactionName, Vector3 pos)
    {
        GameObject TextObj = Instantiate(Text, pos, Quaternion.identity, UIManager.Instance.transform.Find("血条"));
        var reactionText = TextObj.GetComponent<元素反应文字>();
        reactionText.ShowElementalReactionsText(reactionName);
        UIManager.Instance.ShowTutorialEntries("元素反应·"+ reactionName);
    }
}
