/*
 * Forwards a UI-chosen speed value to ShortCutKeyManager.ChangeTimeSpeed.
 */
using UnityEngine;

public class 倍速按钮 : MonoBehaviour
{
    public void SetTimeSpeed(int speed)
    {
        Singleton<ShortCutKeyManager>.Instance.ChangeTimeSpeed(speed);
    }
}
