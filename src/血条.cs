/*
 * A health bar that sits in UI space and tracks its owner. Init parents it under UIManager's "血条"
 * child and picks a colour and offset from the owner's component type; boss bars are instead
 * pinned at a fixed spot. UpdateBar sets the health fill, sums all shields into a layered shield
 * fill with a layer count, and raises the bar above its siblings. Buffer bars then shrink toward
 * the new fills in coroutines, which restart on every update. Update keeps non-boss bars on their
 * owner and toggles them with the player's showHealthBar setting.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class 血条 : MonoBehaviour
{
    public GameObject elementLogoColumn;
    public Image 黑底;
    public Image 血条缓冲条;
    public Image 血量条;
    public Image 盾条;
    public Image 盾条缓冲条;
    public GameObject 盾图标;
    public TextMeshProUGUI 盾数字;
    public GameObject 整体;
    /// <summary>
    /// World offset from the owner. It starts from Init's pos and is adjusted by the owner's type.
    /// </summary>
    private Vector3 offset = Vector3.zero;
    /// <summary>
    /// Seconds for a buffer bar to fall to the real fill. The coroutine loop itself stops after one
    /// second and then snaps to the fill, so any value above 1 ends with a jump.
    /// </summary>
    public float buffTime = .5f;
    /// <summary>
    /// 是否是BOSS血条
    /// </summary>
    private bool isBoss = false;
    private GameObject father;
    /// <summary>
    /// Handles of the running buffer coroutines, kept so UpdateBar can stop them before starting
    /// new ones.
    /// </summary>
    private Coroutine HealthUpdate = null;
    private Coroutine ShieldUpdate = null;
    /// <summary>
    /// 血条初始化
    /// </summary>
    public void Init(GameObject gameObject, Vector3 pos, string element = null, bool isBoss = false)
    {
        father = gameObject;
        this.isBoss = isBoss;
        // The parent is looked up by name on every Init; MoveToTheTop then reorders the bars under
        // it.
        transform.SetParent(UIManager.Instance.transform.Find("血条"));
        血条缓冲条.color = new Color(1, 0.83137256f, 0.49019608f);
        // The type checks below run in order, so an owner with several of these components takes
        // the first matching branch. The traveller check sits inside the character branch. An
        // owner with none of these components keeps pos unchanged and the bar's existing health
        // colour.
        offset = pos;
        //这里是一个顺序判断，魔物 -> 角色 -> 旅行者
        if (father.GetComponent<魔物基类>() != null)
        {
            血量条.color = new Color(0.99215686f, 0.3529412f, 0.34901962f);
            offset.y += 1;
        }
        else if (father.GetComponent<角色基类>() != null)
        {
            血量条.color = new Color(0.6f, 1, 0.7f);
            if (father.GetComponent<旅行者>() != null)
            {
                offset.y += 1.6f;
            }
            else
            {
                offset.y += 0.6f;
            }
        }
        else if (father.GetComponent<盾牌基类>() != null)
        {
            // Shield owners get their colour from PlayerManager by element and shift left by 0.2
            // instead of up.
            血量条.color = Singleton<PlayerManager>.Instance.GetColorByElement(element);
            offset.x += -0.2f;
        }
        // Boss bars sit at the fixed point (0, -5.2) and never follow their owner, because Update
        // returns early for them.
        if (isBoss)
        {
            transform.position = new Vector3(0, -5.2f);
        }
        else
        {
            transform.position = father.transform.position + offset;
        }
    }
    void Update()
    {
        if (isBoss)
        {
            return;
        }
        // The show setting is reapplied every frame, so changing it takes effect at once; boss
        // bars ignore it.
        整体.SetActive(Singleton<PlayerManager>.Instance.showHealthBar);

        transform.position = father.transform.position + offset;
    }
    /// <summary>
    /// 血条更新
    /// </summary>
    public void UpdateBar(float hp, float MaxHp, Dictionary<string, float> shieldDict, int layerValue = 2000)
    {
        // A missing health image skips the whole update, shields included.
        if (血量条 == null)
        {
            return;
        }

        // Runs first so the updated bar draws over the other bars that share its parent.
        MoveToTheTop();

        // The fill is the plain ratio, e.g. 30 of 120 gives 0.25; Image clamps it to the 0 to 1
        // range.
        血量条.fillAmount = hp / MaxHp;

        // Stopping the old coroutine keeps two from writing the buffer fill at once; the new one
        // starts from wherever the buffer was left.
        if (HealthUpdate != null)
        {
            StopCoroutine(HealthUpdate);
        }
        if (血条缓冲条 != null)
        {
            HealthUpdate = StartCoroutine(UpdatePink());
        }

        //更新盾条
        float shield = 0;
        if (shieldDict != null)
        {
            foreach (var item in shieldDict)
            {
                shield += item.Value;
            }
        }
        if (shield > 0)
        {
            盾图标.SetActive(true);
            黑底.gameObject.SetActive(true);
        }
        else
        {
            盾图标.SetActive(false);
            黑底.gameObject.SetActive(false);
        }
        // A "风魔龙" entry switches to a layer size of 100000 and also hides the count below.
        if (shieldDict != null && shieldDict.ContainsKey("风魔龙"))
        {
            layerValue = 100000;
        }
        // Shields wrap in layers. With a layer of 2000, a shield of 4500 fills 500 / 2000 = 0.25
        // and shows 2. An exact multiple such as 4000 shows a full bar instead of an empty one.
        盾条.fillAmount = shield % layerValue == 0 && shield > 0 ? 1 : (shield % layerValue / layerValue);
        // The count is hidden below one full layer. ContainsKey is reached only when the count is
        // nonzero, which needs a non-null dictionary.
        if ((int)shield / layerValue == 0 || shieldDict.ContainsKey("风魔龙"))
        {
            盾数字.text = "";
        }
        else
        {
            盾数字.text = ((int)shield / layerValue).ToString();
        }

        if (ShieldUpdate != null)
        {
            StopCoroutine(ShieldUpdate);
        }
        if (盾条缓冲条 != null)
        {
            ShieldUpdate = StartCoroutine(UpdateShieldPink());
        }
    }
    //将节点置于父节点的顶层
    public void MoveToTheTop()
    {

        // Finds the highest sibling index among the other children and moves this bar after it, so
        // it renders last among them.
        Transform parent = transform.parent;
        if (parent != null)
        {
            int childCount = parent.childCount;
            int max = -1;

            for (int i = 0; i < childCount; i++)
            {
                if (parent.GetChild(i).gameObject != this.gameObject)
                {
                    max = Mathf.Max(max, parent.GetChild(i).GetSiblingIndex());
                }
            }
            this.transform.SetSiblingIndex(max + 1);

        }
    }

    // 淡出效果的协程
    IEnumerator UpdatePink()
    {
        // The buffer runs from its old fill down to the new health fill. With buffer 0.8, health
        // 0.5 and buffTime 0.5, it shows 0.65 after 0.25 s and 0.5 after 0.5 s. If health rose or
        // stayed the same, effectLength is not positive, the loop is skipped and the buffer snaps
        // to the new fill.
        float effectLength = 血条缓冲条.fillAmount - 血量条.fillAmount;
        float elapsedTime = 0f;

        while (elapsedTime < 1 && effectLength > 0)
        {
            elapsedTime += Time.deltaTime;
            血条缓冲条.fillAmount = Mathf.Lerp(血量条.fillAmount + effectLength, 血量条.fillAmount, elapsedTime / buffTime);
            yield return null;
        }

        血条缓冲条.fillAmount = 血量条.fillAmount;

    }
    IEnumerator UpdateShieldPink()
    {
        // Works like UpdatePink for the shield layer. A shield fill that grew, including one that
        // wrapped into a new layer, is snapped rather than animated.
        float effectLength = 盾条缓冲条.fillAmount - 盾条.fillAmount;
        float elapsedTime = 0f;

        while (elapsedTime < 1 && effectLength > 0)
        {
            elapsedTime += Time.deltaTime;
            盾条缓冲条.fillAmount = Mathf.Lerp(盾条.fillAmount + effectLength, 盾条.fillAmount, elapsedTime / buffTime);
            yield return null;
        }

        盾条缓冲条.fillAmount = 盾条.fillAmount;
    }

}
