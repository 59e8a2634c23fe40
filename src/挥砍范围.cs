/*
 * Checks which monsters overlap this object's BoxCollider2D and keeps only those in the lane of
 * the 角色基类 on the parent object. CheckAkumaOrShield accepts monsters or their shields whose flying
 * state matches the query, and CheckHighSpeedAkuma looks only for fast monsters. Both methods need
 * a BoxCollider2D on this object and a 角色基类 on its parent.
 */
using UnityEngine;

public class 挥砍范围 : MonoBehaviour
{
    /// <summary>
    /// 检测是否有魔物，true为有魔物且为查询参数中的地面或空中，false代表无魔物
    /// </summary>
    /// <param name="fly">true为空中，false为地面</param>
    /// <returns></returns>
    public bool CheckAkumaOrShield(bool fly = false)
    {
        BoxCollider2D boxCollider2D = GetComponent<BoxCollider2D>();
        // An angle of 0 keeps the box axis-aligned with the collider's world bounds.
        Collider2D[] colliders = Physics2D.OverlapBoxAll(boxCollider2D.bounds.center, boxCollider2D.bounds.size, 0);

        foreach (Collider2D collider in colliders)
        {
            // 检查碰撞到的 GameObject 是否有 Akuma 或 AkumaShield 标签
            if (collider.CompareTag("Akuma") || collider.CompareTag("AkumaShield"))
            {
                if (collider.TryGetComponent<魔物基类>(out var anAkuma))
                {
                    int line = (int)transform.parent.GetComponent<角色基类>().CurrGrid.Point.y;
                    // A monster matches if it is in the attacker's row, or if its Weight is 99 and
                    // its lineNums contains that row; it must also be flying exactly when fly is
                    // true, so fly=false matches only ground monsters.
                    if (((anAkuma.CurrGrid.Point.y == line) || (anAkuma.akumaInfo.Weight == 99 && anAkuma.lineNums.Contains(line))) && ((!anAkuma.isFlying && !fly) || (anAkuma.isFlying && fly)))
                    {
                        return true;
                    }
                }
                else if (collider.TryGetComponent<盾牌基类>(out var aShield))
                {
                    // A shield is judged by the row and flying state of its owning monster, and
                    // the Weight 99 lane rule does not apply to it.
                    if (aShield.akuma.CurrGrid.Point.y == transform.parent.GetComponent<角色基类>().CurrGrid.Point.y)
                    {
                        if ((!aShield.akuma.isFlying && !fly) || (aShield.akuma.isFlying && fly))
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// 检测是否为高速魔物
    /// </summary>
    /// <returns></returns>
    public bool CheckHighSpeedAkuma()
    {
        BoxCollider2D boxCollider2D = GetComponent<BoxCollider2D>();
        Collider2D[] colliders = Physics2D.OverlapBoxAll(boxCollider2D.bounds.center, boxCollider2D.bounds.size, 0);

        foreach (Collider2D collider in colliders)
        {
            // 检查碰撞到的 GameObject 是否有 Akuma 标签
            if (collider.CompareTag("Akuma"))
            {
                // Only objects tagged Akuma are considered here, so shields never count as
                // high-speed.
                if (collider.TryGetComponent<魔物基类>(out var anAkuma))
                {
                    if (anAkuma.CurrGrid.Point.y == transform.parent.GetComponent<角色基类>().CurrGrid.Point.y && anAkuma.isHighSpeed)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
}
