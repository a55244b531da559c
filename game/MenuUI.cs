/*
 * Main menu panel that shows the best score on each enable and, after a won level, animates a
 * level-complete banner in place of the play button before requesting an interstitial. It enables
 * its raycaster only while shown, and hides the cross-promo when disabled.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using TMPro;
using TapticPlugin;

public class MenuUI : MonoBehaviour
{
    public TextMeshProUGUI scoreBestLabel;
    public GameObject levelComplete;
	public GameObject playButton;
	public GameObject leaderboardsButton;
	public GameObject swipeToStart;
	public UnityEngine.UI.GraphicRaycaster raycaster;

	void Start(){
		leaderboardsButton.SetActive (false);
	}

	void OnEnable()
	{
		if (raycaster != null)
			raycaster.enabled = true;
		scoreBestLabel.text = Main.scoreBest.ToCurrency();
		playButton.SetActive(true);
		swipeToStart.SetActive(false);
		if (GameStats.state == State.Won)
		{
	        levelComplete.SetActive(true);
			// DOKill(true) completes any running banner tween first, so a quick re-enable restarts
			// cleanly from scale zero instead of blending with the old animation.
			levelComplete.transform.DOKill(true);
			levelComplete.transform.localScale = Vector3.zero;
			levelComplete.transform.DOScale(1, 1).SetEase(Ease.OutBack).SetDelay(0.5f);
			playButton.SetActive(false);
			levelComplete.transform.position = new Vector3(0,-0.1f,100);
			// Scale and move share the 1 s duration and 0.5 s delay, so the play button returns
			// once the banner has fully settled.
			levelComplete.transform.DOMoveY(1.75f, 1).SetDelay(0.5f).OnComplete(delegate
			{
				playButton.SetActive(true);
				DalmevanSauce.ShowInterstitial(() =>{
				});
			});
		}
		else
	        levelComplete.SetActive(false);

		// If the menu was disabled before this callback fires, OnDisable's hide has already run,
		// so the promo is hidden again here.
		DalmevanSauce.ShowCrossPromo (obj => {
			if(!gameObject.activeSelf)
				DalmevanSauce.HideCrossPromo();
		}, null);
	}

	void OnDisable(){
		if (raycaster != null)
			raycaster.enabled = false;
		DalmevanSauce.HideCrossPromo ();
	}

	public void Leaderboards(){
		Social.Active.ShowLeaderboardUI();
		SoundBase.PlayOneShot(SoundBase.Instance.click);
		TapticManager.Impact(ImpactFeedback.Light);
	}

	public void Skins(){
		UI.Instance.ShowSkins();
		SoundBase.PlayOneShot(SoundBase.Instance.click);
		TapticManager.Impact(ImpactFeedback.Light);
	}
}
