/*
 * Lets the player aim and fire a character's elemental burst during a fight. Clicking the icon,
 * starting a drag or pressing Q enters aiming mode, where the icon follows the mouse and
 * highlights the character on the grid cell under the cursor. A left click or the end of a drag
 * calls StartQ, which spends PlayerManager.ChargingValue equal to that character's QEnergy and
 * triggers its burst; a right click, a miss or a missing target cancels aiming. UpdateValue also
 * shows the current charge as a dark fill and a colour blended across six stops.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class 元素爆发图标 : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Fetched from UIManager in Start; its Cancel is called whenever aiming starts.
    /// </summary>
    private 派蒙撤退按钮 retreat;
    // 定义增加的颜色
    private readonly Color[] colors = new Color[]
    {
        new Color(0.5f, 0.5f, 0.5f, 1), // 灰色
        new Color(0.5f, 1.0f, 0.5f, 1), // 浅绿色
        new Color(0.5f, 0.5f, 1.0f, 1), // 浅蓝色
        new Color(1.0f, 0.5f, 1.0f, 1), // 浅紫色
        new Color(1.0f, 0.5f, 0.5f, 1), // 浅红色
        new Color(1.0f, 1.0f, 0.5f, 1)  // 亮黄色
    };
    public Image image;
    public Image icon;
    public Image dark;
    public TextMeshProUGUI text;


    private 角色基类 character;
    private bool isUsing;

    /// <summary>
    /// Turns off the UI highlight on the old character and turns it on for the new one; assigning
    /// the same value returns early, so Update can reassign it every frame without toggling the
    /// light.
    /// </summary>
    public 角色基类 Character { get => character; set { if (character == value) return; if (character != null) { character.LightByUI(false); } character = value; if (character != null) { character.LightByUI(true); } } }
    /// <summary>
    /// Entering aiming plays the click sound and cancels retreat; leaving snaps the icon back to
    /// this object's position and clears Character, which also removes its highlight.
    /// </summary>
    public bool IsUsing { get => isUsing; set { isUsing = value; if (isUsing) { Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.点击按钮, 1); retreat.Cancel(); } else { if (icon != null) { icon.transform.position = transform.position; } Character = null; } } }

    void Start()
    {
        retreat = UIManager.Instance.PaimonRetreat;
        // Cancel is handed to LevelManager's AddVictoryActionLins.
        Singleton<LevelManager>.Instance.AddVictoryActionLins(Cancel);
    }

    void Update()
    {
        if (Singleton<LevelManager>.Instance.CurrLVState != LevelState.Fight) return;

        if (Input.GetKeyDown(KeyCode.Q))
        {
            ShortcutKey();
        }

        if (IsUsing)
        {
            var grid = 网格管理器.Instance.GetGridByMouse();

            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            icon.transform.position = new Vector3(pos.x, pos.y, 0);

            // When several characters share the cell, the last one in its list is the target.
            if (grid.currCharacter.Count > 0)
            {
                var list = grid.currCharacter;
                Character = list[list.Count - 1];
            }
            else
            {
                Character = null;
            }

            if (Input.GetMouseButtonDown(0))
            {
                StartQ();
            }

            if (Input.GetMouseButtonDown(1))
            {
                Cancel();
            }
        }
    }

    /// <summary>
    /// 释放元素爆发
    /// </summary>
    void StartQ()
    {
        if (Character == null)
        {
            Cancel();
            return;
        }
        // The burst fires only if the cursor is within 1.5 world units of the target; the Vector3
        // to Vector2 conversion drops z.
        if (Vector2.Distance(Camera.main.ScreenToWorldPoint(Input.mousePosition), Character.transform.position) < 1.5f)
        {
            // Returning here without Cancel keeps aiming active, so another target can be picked.
            if (Character.QEnergy == 0)
            {

                StartCoroutine(UIManager.Instance.ShowTips("该角色目前无元素爆发", 2f));
                return;
            }
            if (Singleton<PlayerManager>.Instance.ChargingValue < Character.QEnergy)
            {

                StartCoroutine(UIManager.Instance.ShowTips($"该角色释放元素爆发需要{Character.QEnergy}点能量", 2f));
                return;
            }
            // Energy is deducted before the burst runs, and aiming ends only after a successful
            // burst or a miss.
            Singleton<PlayerManager>.Instance.ChargingValue -= Character.QEnergy;
            Character.ElementalBurst();
            Cancel();
        }
        else
        {
            Cancel();
        }
    }

    void ShortcutKey()
    {
        if (Singleton<LevelManager>.Instance.CurrLVState != LevelState.Fight) return;
        IsUsing = !IsUsing;
    }

    public void Cancel()
    {
        IsUsing = false;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (Singleton<LevelManager>.Instance.CurrLVState != LevelState.Fight) return;
        if (IsUsing == false)
        {
            IsUsing = true;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (Singleton<LevelManager>.Instance.CurrLVState != LevelState.Fight) return;
        icon.transform.localScale = new Vector2(1.1f, 1.1f);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (Singleton<LevelManager>.Instance.CurrLVState != LevelState.Fight) return;
        icon.transform.localScale = new Vector2(1f, 1f);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (Singleton<LevelManager>.Instance.CurrLVState != LevelState.Fight) return;
        if (IsUsing == false)
        {
            IsUsing = true;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        StartQ();
    }


    public void UpdateValue(float value)
    {
        // The dark overlay covers the uncharged part: a value of 30 with a maximum of 120 gives a
        // fillAmount of 0.75.
        dark.fillAmount = 1 - value / Singleton<PlayerManager>.Instance.maxChargeValue;
        text.text = value.ToString();
        SetColorBasedOnValue(value);
    }

    public void SetColorBasedOnValue(float value)
    {
        value = Mathf.Clamp(value, 0, Singleton<PlayerManager>.Instance.maxChargeValue);
        // Six colours give five segments; with a maximum of 100 each segment is 20, so a value of
        // 50 gives index 2 and t = 10/20 = 0.5, halfway between colours 2 and 3, while a value of
        // 100 gives index 5 and uses the last colour directly.
        float segment = Singleton<PlayerManager>.Instance.maxChargeValue / (colors.Length - 1);
        int colorIndex = Mathf.FloorToInt(value / segment);
        if (colorIndex >= colors.Length - 1)
        {
            image.color = colors[colors.Length - 1];
        }
        else
        {
            float t = (value % segment) / segment;
            image.color = Color.Lerp(colors[colorIndex], colors[colorIndex + 1], t);
        }

    }
}
