/*
 * Lets the player remove a placed character. A click on the button, a drag from it or the Tab key
 * turns on using mode. In that mode the retreat icon follows the mouse and highlights the topmost
 * character on the grid cell under the cursor. A left click near that character, or ending a drag
 * near it, calls Retreat: it may refund primogems as pooled pickups, calls Dead(false) on the
 * character and cancels the mode. A right click, a click with no target or the victory action
 * registered in Start cancels the mode. Update and most pointer handlers do nothing outside the
 * Fight and Prepare level states.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class 派蒙撤退按钮 : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Filled in Start from UIManager; turning using mode on calls its Cancel.
    /// </summary>
    private 元素爆发图标 elementBurst;
    public Transform retreatImg;
    private 角色基类 character;
    /// <summary>
    /// The setter moves the LightByUI highlight: the old character is unlit and the new one is lit.
    /// Assigning the same character returns early, so Update can set it every frame without
    /// toggling the highlight again.
    /// </summary>
    public 角色基类 Character
    {
        get { return character; }
        set
        {
            if (character == value)
            {
                return;
            }

            if (character != null)
            {
                character.LightByUI(false);
            }
            character = value;
            if (character != null)
            {
                character.LightByUI(true);
            }
        }
    }
    private bool isUsing = false;
    /// <summary>
    /// Setting true plays the click sound, resets the icon's scale and tilts it 45 degrees. Setting
    /// false restores the rotation, snaps the icon back onto the button and clears Character, which
    /// removes the highlight. The setter does not compare values, so setting true twice plays the
    /// sound twice.
    /// </summary>
    public bool IsUsing
    {
        get { return isUsing; }
        set
        {
            isUsing = value;
            if (isUsing)
            {
                Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.点击按钮, 1f);
                retreatImg.localScale = new Vector2(1, 1);
                retreatImg.localRotation = Quaternion.Euler(0, 0, 45);
                elementBurst.Cancel();
            }
            else
            {
                // Because of the null check, Cancel still clears Character when the icon object is
                // missing or destroyed.
                if (retreatImg != null)
                {
                    retreatImg.localRotation = Quaternion.Euler(0, 0, 0);
                    retreatImg.position = this.transform.position;
                }
                Character = null;
            }
        }
    }

    private void Start()
    {

        elementBurst = UIManager.Instance.ElementalBurstIcon;
        // Registering Cancel means a victory always leaves using mode.
        Singleton<LevelManager>.Instance.AddVictoryActionLins(Cancel);
    }

    private void Update()
    {
        if (Singleton<LevelManager>.Instance.CurrLVState != LevelState.Fight && Singleton<LevelManager>.Instance.CurrLVState != LevelState.Prepare)
        {
            return;
        }
        // Tab toggles the mode; ShortcutKey repeats the level state check.
        if (Input.GetKeyDown(KeyCode.Tab))
        {
            ShortcutKey();
        }

        if (IsUsing)
        {
            // The icon tracks the mouse in world space with z forced to 0. The last entry in the
            // cell's character list is the one targeted.
            var grid = 网格管理器.Instance.GetGridByMouse();
            Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            retreatImg.position = new Vector3(pos.x, pos.y, 0);
            if (grid.currCharacter.Count > 0)
            {
                Character = grid.currCharacter[grid.currCharacter.Count - 1];
            }
            else
            {
                Character = null;
            }

            // A left click with no target cancels. With a target, it retreats only if the cursor
            // is within 1.5 world units of the character's position; otherwise the mode stays on.
            if (Input.GetMouseButtonDown(0))
            {
                if (Character == null)
                {
                    Cancel();
                    return;
                }
                if (Vector2.Distance(Camera.main.ScreenToWorldPoint(Input.mousePosition), Character.transform.position) < 1.5f)
                {
                    Retreat();
                }
            }
            if (Input.GetMouseButtonDown(1))
            {
                Cancel();
            }
        }

    }
    /// <summary>
    /// 角色撤退
    /// </summary>
    private void Retreat()
    {
        // The refund base is the Primogem cost of the CharInfoList entry whose Name equals the
        // character's GameObject name. The last matching entry wins, and no match leaves 0.
        int totalPrimogem = 0;
        foreach (CharInfoItem charInfoItem in Singleton<GameManager>.Instance.CharInfo.CharInfoList)
        {
            if (charInfoItem.Name == Character.name)
            {
                totalPrimogem = charInfoItem.Primogem;
            }
        }
        // If the character's name appears as a value in BasicAndStrengthenCard, the cost of the
        // first key that maps to it is added. The dictionary is searched by value, so only one
        // key's cost is counted.
        if (Singleton<PlayerManager>.Instance.BasicAndStrengthenCard.ContainsValue(Character.name))
        {
            string key = Singleton<PlayerManager>.Instance.BasicAndStrengthenCard.FirstOrDefault(pair => pair.Value == Character.name).Key;

            foreach (CharInfoItem charInfoItem in Singleton<GameManager>.Instance.CharInfo.CharInfoList)
            {
                if (charInfoItem.Name == key)
                {
                    totalPrimogem += charInfoItem.Primogem;
                    break;
                }
            }
        }
        // The refund rules are exclusive and checked in this order. In a mode containing "坚不可摧"
        // during Prepare, the cost comes back as 50 and 25 pickups. Otherwise the "连吃带拿" buff
        // refunds half. Otherwise the owned searcher goods refund 10, 20 or 30 percent. With none
        // of these, nothing is refunded.
        if (Singleton<PlayerManager>.Instance.mode.Contains("坚不可摧") && Singleton<LevelManager>.Instance.CurrLVState == LevelState.Prepare)
        {
            // Any remainder under 25 is dropped. For example, 175 gives three large pickups, and
            // 175 % 50 = 25 gives one small one, returning 175; 170 gives three large and no
            // small, returning 150.
            for (int i = 0; i < totalPrimogem / 50; i++)
            {
                Singleton<ObjectPoolManager>.Instance.GetObject(Singleton<GameManager>.Instance.GameConf.原石.name, Singleton<GameManager>.Instance.GameConf.原石).GetComponent<原石>().Init(Character.transform.position);
            }
            for (int i = 0; i < (totalPrimogem % 50) / 25; i++)
            {
                Singleton<ObjectPoolManager>.Instance.GetObject(Singleton<GameManager>.Instance.GameConf.小原石.name, Singleton<GameManager>.Instance.GameConf.小原石).GetComponent<原石>().Init(Character.transform.position);
            }

        }
        else if (Buff管理器.Instance.buffList.Contains("连吃带拿"))
        {
            CreatePrimogem(totalPrimogem, 0.5f);
        }
        else if (Singleton<BagManager>.Instance.currGoods.Contains("简易派蒙搜身器"))
        {
            float rebatePercentage = 0.1f;
            // The tiers are checked in rising order, so the highest owned tier sets the rate;
            // higher tiers only count while the "简易派蒙搜身器" item is also held.
            if (Singleton<BagManager>.Instance.currGoods.Contains("精致派蒙搜身器"))
            {
                rebatePercentage = 0.2f;
            }
            if (Singleton<BagManager>.Instance.currGoods.Contains("豪华派蒙搜身器"))
            {
                rebatePercentage = 0.3f;
            }
            CreatePrimogem(totalPrimogem, rebatePercentage);
        }
        //角色退场
        Character.Dead(false);
        Singleton<AudioManager>.Instance.PlayEFAudio(Singleton<GameManager>.Instance.GameConf.派蒙撤退, 1f);
        // Cancel runs last because the refund, the Dead call and the sound all still need
        // Character.
        Cancel();
    }
    /// <summary>
    /// Truncates the rebate to an int and splits it greedily into pool pickups counted as 50, 25,
    /// 10 and 5, spawned at the character's position. Any remainder under 5 is dropped. For
    /// example, 290 at 0.3 gives 87, which becomes one 50, one 25 (37 left), one 10 (12 left) and
    /// no 5, spawning 85 in total.
    /// </summary>
    private void CreatePrimogem(int primogemNum, float rebatePercentage)
    {
        int rebateValue = (int)(primogemNum * rebatePercentage);
        int Num_50 = rebateValue / 50;
        int value_25 = rebateValue - (Num_50 * 50);
        int Num_25 = value_25 / 25;
        int value_10 = value_25 - (Num_25 * 25);
        int Num_10 = value_10 / 10;
        int value_5 = value_10 - (Num_10 * 10);
        int Num_5 = value_5 / 5;
        for (int i = 0; i < Num_50; i++)
        {
            Singleton<ObjectPoolManager>.Instance.GetObject(Singleton<GameManager>.Instance.GameConf.原石.name, Singleton<GameManager>.Instance.GameConf.原石).GetComponent<原石>().Init(Character.transform.position);

        }
        for (int i = 0; i < Num_25; i++)
        {
            Singleton<ObjectPoolManager>.Instance.GetObject(Singleton<GameManager>.Instance.GameConf.小原石.name, Singleton<GameManager>.Instance.GameConf.小原石).GetComponent<原石>().Init(Character.transform.position);
        }
        for (int i = 0; i < Num_10; i++)
        {
            Singleton<ObjectPoolManager>.Instance.GetObject(Singleton<GameManager>.Instance.GameConf.原石_10.name, Singleton<GameManager>.Instance.GameConf.原石_10).GetComponent<原石>().Init(Character.transform.position);

        }
        for (int i = 0; i < Num_5; i++)
        {
            Singleton<ObjectPoolManager>.Instance.GetObject(Singleton<GameManager>.Instance.GameConf.原石_5.name, Singleton<GameManager>.Instance.GameConf.原石_5).GetComponent<原石>().Init(Character.transform.position);
        }
    }
    private void ShortcutKey()
    {
        if (Singleton<LevelManager>.Instance.CurrLVState != LevelState.Fight && Singleton<LevelManager>.Instance.CurrLVState != LevelState.Prepare)
        {
            return;
        }

        // As a toggle, Tab both enters and leaves the mode.
        IsUsing = !IsUsing;
    }
    /// <summary>
    /// Public so that the victory action and other callers can end the mode.
    /// </summary>
    public void Cancel()
    {
        IsUsing = false;
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        if (Singleton<LevelManager>.Instance.CurrLVState != LevelState.Fight && Singleton<LevelManager>.Instance.CurrLVState != LevelState.Prepare)
        {
            return;
        }

        // A click on the button only turns the mode on; a click while the mode is already on
        // changes nothing here.
        if (!IsUsing)
        {
            IsUsing = true;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (Singleton<LevelManager>.Instance.CurrLVState != LevelState.Fight && Singleton<LevelManager>.Instance.CurrLVState != LevelState.Prepare)
        {
            return;
        }

        // Hovering enlarges the icon by 10 percent; leaving the button restores scale 1.
        retreatImg.localScale = new Vector2(1.1f, 1.1f);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (Singleton<LevelManager>.Instance.CurrLVState != LevelState.Fight && Singleton<LevelManager>.Instance.CurrLVState != LevelState.Prepare)
        {
            return;
        }

        retreatImg.localScale = new Vector2(1, 1);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (Singleton<LevelManager>.Instance.CurrLVState != LevelState.Fight && Singleton<LevelManager>.Instance.CurrLVState != LevelState.Prepare)
        {
            return;
        }

        // A drag also starts the mode, so the icon can be carried onto a character and released
        // there.
        if (!IsUsing)
        {
            IsUsing = true;
        }

    }

    public void OnDrag(PointerEventData eventData)
    {
    }

    /// <summary>
    /// A release uses the same target and 1.5-unit distance test as a left click in Update. A
    /// release farther away leaves the mode on, with the icon still following the mouse.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (Character == null)
        {
            Cancel();
            return;
        }
        if (Vector2.Distance(Camera.main.ScreenToWorldPoint(Input.mousePosition), Character.transform.position) < 1.5f)
        {
            Retreat();
        }

    }
}
