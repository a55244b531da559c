/*
 * Drives a boss progress bar. Show resets the hit count, sets a hit target from the level and
 * fades the bar in. Each UpdateProgress(true) counts one hit and tweens the fill toward empty, and
 * isDone turns true once hits reach the target.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BossBar : MonoBehaviour
{
    public static BossBar Instance;
    public Image fill;
    public CanvasGroup canvasGroup;

    public int currentAmount, maxAmount;

    public bool isDone
    {
        get
        {
            return currentAmount >= maxAmount;
        }
    }

    void Awake()
    {
        Instance = this;

        Reset();
    }

    public void Reset()
    {
        canvasGroup.alpha = 0;
    }

    public void Show()
    {
        currentAmount = 0;
        // Level 0 gives 1, which is clamped up to 2; level 25 gives 6; level 45 and above reach
        // the cap of 10.
        maxAmount = Mathf.Clamp(1 + (GameStats.level / 5), 2, 10);
        canvasGroup.DOFade(1f, 0.5f);
        UpdateProgress(false);
    }

    public void UpdateProgress(bool animated)
    {
        if (animated)
        {
            currentAmount++;
        }

        float amount = Mathf.Clamp(1f - (float)currentAmount / maxAmount, 0f, 1f);

        if (animated)
        {
            fill.DOFillAmount(amount, 0.25f);
        }
        else
        {
            fill.fillAmount = amount;
        }
    }
}
