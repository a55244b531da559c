/*
 * Runs a seven-day reward streak kept in PlayerPrefs. Both day and timestamp are saved next to a
 * hash of their text, and a stored value whose hash does not match reads back as the default: day
 * 1 or DateTime.MinValue. Check hides the panel if a reward was already claimed today or all seven
 * are taken; otherwise it dims past days and pulses the current one. Claim pays diamonds for the
 * current day, stamps the time, advances the day and hides the panel, clearing isActive a tenth of
 * a second later.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class DailyRewards : MonoBehaviour
{
    public int day
    {
        get
        {
            int def = 1;
            int d = PlayerPrefs.GetInt("DailyRewards-day", def);
            // The default day needs no check value, so it returns before the hash comparison.
            if (d == def)
                return d;

            if (PlayerPrefs.GetInt("DailyRewards-day-check", 0) == Animator.StringToHash(d.ToString()))
                return d;

            return def;
        }
        set
        {
            PlayerPrefs.SetInt("DailyRewards-day", value);
            PlayerPrefs.SetInt("DailyRewards-day-check", Animator.StringToHash(value.ToString()));
            PlayerPrefs.Save();
        }
    }

    public DateTime timestamp
    {
        get
        {
            DateTime def = DateTime.MinValue;
            // The time is stored as the ToBinary long written as text. Int64.Parse throws if the
            // stored string is not a number.
            DateTime t = DateTime.FromBinary(Int64.Parse(PlayerPrefs.GetString("DailyRewards-timestamp", def.ToBinary().ToString())));
            if (t == def)
                return t;

            if (PlayerPrefs.GetInt("DailyRewards-timestamp-check", 0) == Animator.StringToHash(t.ToBinary().ToString()))
                return t;

            return def;
        }
        set
        {
            PlayerPrefs.SetString("DailyRewards-timestamp", value.ToBinary().ToString());
            PlayerPrefs.SetInt("DailyRewards-timestamp-check", Animator.StringToHash(value.ToBinary().ToString()));
            PlayerPrefs.Save();
        }
    }

    public void Check()
    {
        // Once day passes 7, every reward has been claimed, so the panel stays hidden for good.
        if (timestamp.Date == DateTime.Now.Date || day > 7)
        {
            isActive = false;
            gameObject.SetActive(false);
        }
        else
        {
            isActive = true;
            gameObject.SetActive(true);
            for (int i = 0; i < 7; i++)
            {
                // Example: on day 3, days 1 and 2 fade to 0.25 alpha and day 3's background loops
                // its color back and forth; days 4 to 7 are left as they are.
                if (i + 1 < day)
                    daysCanvasGroup[i].alpha = 0.25f;
                else if (i + 1 == day)
                    currentDay = daysBg[i].DOColor(currentColor, 0.5f).SetLoops(-1, LoopType.Yoyo);
            }
        }
    }

    public Color currentColor;
    public Image[] daysBg;
    public CanvasGroup[] daysCanvasGroup;
    /// <summary>
    /// Looping color tween on the current day's background, started in Check and killed in Claim.
    /// </summary>
    Tweener currentDay;
    public static bool isActive = false;

    public void Claim()
    {
        if (currentDay != null)
            currentDay.Kill();

        TapticPlugin.TapticManager.Impact(TapticPlugin.ImpactFeedback.Light);

        int count = 0;
        // A day outside 1 to 7 matches no case and pays 0.
        switch (day)
        {
            case 1:
                count = 50;
                break;
            case 2:
                count = 100;
                break;
            case 3:
                count = 250;
                break;
            case 4:
                count = 500;
                break;
            case 5:
                count = 750;
                break;
            case 6:
                count = 1000;
                break;
            case 7:
                count = 1500;
                break;
        }
        Main.diamonds += count;

        timestamp = DateTime.Now;

        day++;

        gameObject.SetActive(false);

        // isActive stays true for 0.1 s after the panel hides.
        Invoke("Deactivate", 0.1f);
    }

    public void Deactivate()
    {
        isActive = false;
    }
}
