/*
 * Saves the player's windowed or fullscreen choice and the window size in PlayerPrefs, and
 * restores them when the game starts. On the first Awake the saved mode is read and passed to
 * OnWindowToggleChanged, which sets fullscreen and, in windowed mode, applies a 16:9 resolution
 * built from the saved width. HandleWindowResizing compares the screen size with
 * lastWidth/lastHeight, snaps an off-ratio window back to 16:9 and saves the new size.
 */
using UnityEngine;

public class ScreenManager : Singleton<ScreenManager>
{
    bool isFirst = true;

    private const float TARGET_ASPECT = 16f / 9f;
    private int lastWidth;
    private int lastHeight;
    /// <summary>
    /// isFirst belongs to each instance, so every instance loads settings once, and it does so
    /// before base.Awake decides whether this instance is a duplicate.
    /// </summary>
    protected override void Awake()
    {
        // 智能初始化逻辑
        if (isFirst)
        {
            LoadSettings();// 仅首次加载
            isFirst = false;
        }
        base.Awake();
    }
    public void OnWindowToggleChanged(bool isWindowed)
    {
        Screen.fullScreen = !isWindowed;
        PlayerPrefs.SetInt("WindowedMode", isWindowed ? 1 : 0);

        if (isWindowed)
        {
            // 切换到窗口模式时重建有效分辨率
            int width = PlayerPrefs.GetInt("WindowWidth", 1280);
            // The height is always derived from the width, so the window is 16:9 whatever height
            // was saved; for example, a saved width of 1280 gives 720.
            int height = Mathf.RoundToInt(width / TARGET_ASPECT);
            Screen.SetResolution(width, height, false);
            SaveSettings(width, height);//统一保存
        }
    }

    private void Update()
    {
    }
    private void HandleWindowResizing()
    {
        int currentWidth = Screen.width;
        int currentHeight = Screen.height;

        if (currentWidth != lastWidth || currentHeight != lastHeight)
        {
            float windowAspect = (float)currentWidth / currentHeight;

            // 计算建议的新尺寸
            int suggestedHeight = Mathf.RoundToInt(currentWidth / TARGET_ASPECT);
            int suggestedWidth = Mathf.RoundToInt(currentHeight * TARGET_ASPECT);

            // 检测纯缩放操作
            if (Mathf.Abs(windowAspect - TARGET_ASPECT) > 0.01f)
            {
                if (currentWidth != lastWidth)
                {
                    Screen.SetResolution(currentWidth, suggestedHeight, false);
                }
                else
                {
                    Screen.SetResolution(suggestedWidth, currentHeight, false);
                }
            }
            // The stored and saved size is whatever Screen reports at this point, not the
            // suggested values.
            lastWidth = Screen.width;
            lastHeight = Screen.height;
            SaveSettings(Screen.width, Screen.height);
        }
    }
    private void SaveSettings(int width, int height)
    {
        PlayerPrefs.SetInt("WindowWidth", width);
        PlayerPrefs.SetInt("WindowHeight", height);
    }
    private void LoadSettings()
    {
        bool lastMode = PlayerPrefs.GetInt("WindowedMode", 0) == 1;
        OnWindowToggleChanged(lastMode);
    }
    /// <summary>
    /// 获取当前是否为窗口模式
    /// </summary>
    public bool GetCurrentWindowMode()
    {
        // Reads the saved preference rather than Screen.fullScreen.
        return PlayerPrefs.GetInt("WindowedMode", 0) == 1;
    }
}
