/*
 * GameTime runs an in-game clock of days, hours and minutes on the fixed timestep. FixedUpdate
 * adds one game minute each time enough real time has built up and writes the "天 HH:MM" text to
 * the "时间" label under "Canvas". IncreaseMinute carries into IncreaseHour, and IncreaseHour
 * carries into IncreaseDay. GetTimeToMinutes and GetAllMinutes turn a time into a total minute
 * count for comparing times.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameTime : MonoBehaviour
{
    /// <summary>
    /// Real seconds per game minute is 1 / timeRatio / timeSpeed. The defaults give 0.2 s, so one
    /// game hour takes 12 s and one day 288 s. Doubling timeSpeed halves these.
    /// </summary>
    public float timeSpeed = 1;
    public float timeRatio = 5;

    public int day;
    public int hour;
    public int minute;

    /// <summary>
    /// 是否在界面上显示时间
    /// </summary>
    public bool dispalyTime = true;


    /// <summary>
    /// Real seconds built up since the last game minute.
    /// </summary>
    private float timer;
    /// <summary>
    /// 显示时间的文本
    /// </summary>
    private Text timeText;

    private void Start()
    {
        timeText = GameObject.Find("Canvas").transform.Find("时间").GetComponent<Text>();
    }

    private void FixedUpdate()
    {
        timer += Time.fixedDeltaTime;
        // A timeRatio or timeSpeed of zero makes this infinite, and the clock then never advances.
        float secondsPerMinute = ((1 / timeRatio) / timeSpeed);
        if (timer >= secondsPerMinute)
        {
            // Reset to zero instead of subtracting, so any overshoot past the threshold is dropped
            // and at most one minute is added per fixed step.
            timer = 0;
            IncreaseMinute();
            if (dispalyTime)
            {
                timeText.text = day + "天 " + hour.ToString("00") + ":" + minute.ToString("00");
            }
        }
    }

    /// <summary>
    /// 增加多少分钟， m > 0
    /// </summary>
    public void IncreaseMinute(int m = 1)
    {
        minute += m;
        // Carries whole hours with a loop, so large steps work. Example: minute 50 plus 125 gives
        // 175, which carries two hours and leaves 55.
        while (minute >= 60)
        {
            minute -= 60;
            IncreaseHour(1);
        }
    }

    public void IncreaseHour(int h = 1)
    {
        hour += h;
        while (hour >= 24)
        {
            hour -= 24;
            IncreaseDay(1);
        }
    }

    public void IncreaseDay(int d = 1)
    {
        day += d;
    }


    /// <summary>
    /// 输入时间换算成分钟数
    /// </summary>
    public int GetTimeToMinutes(int d, int h, int m)
    {
        // Example: 1 day, 2 hours, 3 minutes gives 1440 + 120 + 3 = 1563.
        int allMinute = 0;

        allMinute += d * 24 * 60;
        allMinute += h * 60;
        allMinute += m;

        return allMinute;
    }


    /// <summary>
    /// Total minutes since day 0, 00:00 of the current clock.
    /// </summary>
    public int GetAllMinutes()
    {
        return GetTimeToMinutes(day, hour, minute);
    }
}
