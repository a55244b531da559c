/*
 * Level HUD that shows the score with an optional x2 fever suffix, the current and next level
 * numbers, a gradient-coloured fill, and separators plus a flag marking where the player died.
 * Separator and flag positions share one axis 180 units wide, from -90 to 90, split into
 * GameStats.spawnCounterMax equal segments. Start calls Reset before laying out the separators.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class ProgressBar : MonoBehaviour
{
    public static ProgressBar Instance;
    public RectTransform deadFlag;
    public TextMeshProUGUI scoreLabel;
    public TextMeshProUGUI levelFromLabel;
    public TextMeshProUGUI levelToLabel;
    public RectTransform[] separators;
    public CanvasGroup canvasGroup;
    public Gradient gradient;
    public Image fill;
    public int currentAmount;
    public int maxAmount;
	public bool showFever;

    public bool isDone { get { return currentAmount >= maxAmount; } }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        Reset();
        UpdateSeparators();
    }

    public void Reset()
    {
        // Alpha is restored only while the game is not finished, so the bar stays faded after Hide
        // on a finished run.
        if (!GameStats.isFinish)
            canvasGroup.alpha = 1;

		showFever = false;
        scoreLabel.text = GameStats.score.ToCurrency();
		// showFever was just cleared, so this check never adds the suffix during Reset.
		if(showFever)
			scoreLabel.text += " <size=30><color=#36C5FFFF>x" + 2;
        levelFromLabel.text = Main.level.ToString();
        levelToLabel.text = (Main.level + 1).ToString();
        UpdateProgress(0, false);
        deadFlag.gameObject.SetActive(GameStats.spawnDead != 0);
    }

	public void ShowFever(){
		showFever = true;
		scoreLabel.text = GameStats.score.ToCurrency()+ " <size=30><color=#36C5FFFF>x" + 2;
	}

	public void HideFever(){
		showFever = false;
		scoreLabel.text = GameStats.score.ToCurrency();
	}

    public void UpdateSeparators()
    {
        float x = -90;
        // With spawnCounterMax 4, s is 45 and the separators sit at -45, 0, 45 and 90. Any
        // separators beyond the segment count are hidden.
        float s = 180.0f / GameStats.spawnCounterMax;
        for (int i = 0; i < separators.Length; i++)
        {
            if (i < GameStats.spawnCounterMax)
            {
                x += s;
                separators[i].gameObject.SetActive(true);
                separators[i].anchoredPosition = new Vector2(x, 0);
            }
            else
            {
                separators[i].gameObject.SetActive(false);
            }
        }
    }

    public void UpdateScore()
    {
        scoreLabel.text = GameStats.score.ToCurrency();
		if(showFever)
			scoreLabel.text += " <size=30><color=#36C5FFFF>x" + 2;
    }

    public void UpdateProgress(float percentage, bool animated = true)
    {
        // The fill and its gradient colour use the same clamped value, so the colour always
        // matches how full the bar is.
        percentage = Mathf.Clamp(percentage, 0, 1);

        if (animated)
        {
            var animTime = 0.5f;
            fill.DOFillAmount(percentage, animTime);
            fill.DOColor(gradient.Evaluate(percentage), animTime);
        }
        else
        {
            fill.fillAmount = percentage;
            fill.color = gradient.Evaluate(percentage);
        }
    }

    public void PlaceDeadFlag()
    {
        // With spawnCounter 3 and a max of 4, spawnDead is 2 and the flag sits at -90 + 2 × 45 =
        // 0. A spawnDead of 0 hides the flag instead of leaving it at the left end.
        GameStats.spawnDead = GameStats.spawnCounter - 1;
        deadFlag.gameObject.SetActive(GameStats.spawnDead != 0);
        var s = 180.0f / GameStats.spawnCounterMax;
        var x = -90 + GameStats.spawnDead * s;
        deadFlag.anchoredPosition = new Vector2(x, 0);
    }

    public void Win()
    {
        // Labels are read from Main.level rather than incremented, so they change only if the
        // level was advanced before this call.
        levelFromLabel.text = Main.level.ToString();
        levelToLabel.text = (Main.level + 1).ToString();
        UpdateProgress(0, true);
    }

    public void Hide()
    {
        canvasGroup.DOFade(0, 0.5f);
    }
}
