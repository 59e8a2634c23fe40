/*
 * Drives an on-screen clock that either counts up from a start moment or counts down from
 * countdownDuration, recomputing currentTime each frame from Time.time and writing it as MM:SS.
 * isRunning starts false, so nothing moves until ResetTimer or SwitchToCountdown is called. When a
 * countdown reaches zero it stops, marks the level as won if the level name contains "深境螺旋", then
 * fires OnCountdownEnd.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class Timer : MonoBehaviour
{
    public TextMeshProUGUI timerText;
    public UnityEvent OnCountdownEnd;

    public float countdownDuration = 60f;

    private float startTime;
    private bool isRunning;
    private bool isCountdown; // true为倒计时模式，false为正计时模式
    public float currentTime;

    void Update()
    {
        if (!isRunning) return;
        if (isCountdown)
        {
            // In countdown mode startTime holds the end moment, so remaining time is end minus
            // now; reset at 10s with a 60s duration gives startTime 70, and at 25s currentTime is
            // 45. Pausing does not move startTime, so time that passes while paused is still
            // counted after ResumeTimer.
            currentTime = startTime - Time.time;
            if (currentTime <= 0)
            {
                // Clamped so the display never goes negative, and isRunning is cleared before the
                // event so this branch runs once per countdown.
                currentTime = 0;
                isRunning = false;
                if (Singleton<LevelManager>.Instance.currLevelName.Contains("深境螺旋"))
                {
                    Singleton<LevelManager>.Instance.CurrLVState = LevelState.Victory;
                }
                OnCountdownEnd?.Invoke();
            }
        }
        else
        {
            currentTime = Time.time - startTime;
        }

        UpdateTimerDisplay();
    }

    private void UpdateTimerDisplay()
    {
        // For 125.7 seconds this gives 2 minutes and 5 seconds, shown as "02:05".
        int minutes = Mathf.FloorToInt(currentTime / 60);
        int seconds = Mathf.FloorToInt(currentTime % 60);
        timerText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
    }

    public void SwitchToCountdown(bool isCountdownMode)
    {
        isCountdown = isCountdownMode;
        ResetTimer(isCountdown);
    }

    public void SetCountdownDuration(float duration)
    {
        // Negative durations are stored as 0, and the new value only takes effect at the next
        // ResetTimer.
        countdownDuration = Mathf.Max(0, duration);
    }

    public void PauseTimer()
    {
        isRunning = false;
    }

    public void ResumeTimer()
    {
        isRunning = true;
    }

    public void ResetTimer(bool isCountdown)
    {
        this.isCountdown = isCountdown;
        isRunning = true;
        // Both modes share startTime: as the end moment when counting down, or as the start moment
        // when counting up.
        startTime = isCountdown ? Time.time + countdownDuration : Time.time;
        currentTime = isCountdown ? countdownDuration : 0;
        UpdateTimerDisplay();
    }
}
