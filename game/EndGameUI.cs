/*
 * End-of-run panel that shows the best score, offers a revive through a rewarded video unless this
 * run was already revived, and sends Retry back to the menu with a fresh game after an
 * interstitial.
 */
using DG.Tweening;
using TapticPlugin;
using TMPro;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class EndGameUI : MonoBehaviour
{
    public TextMeshProUGUI scoreBestLabel;
	public ReviveButton reviveButton;
	public GameObject retryButton;

	bool showRevive = true;

	void OnEnable(){
		scoreBestLabel.text = Main.scoreBest.ToCurrency();
		// The revive is offered once a run.
		reviveButton.gameObject.SetActive(showRevive && !GameStats.revived);
	}

	public void ReviveYes(){
		DalmevanSauce.ShowRewardedVideo(OnReviveResult);
		SoundBase.PlayOneShot(SoundBase.Instance.click);
		TapticManager.Impact(ImpactFeedback.Light);
	}
    
	public void Retry()
    {
		DalmevanSauce.ShowInterstitial(() =>{
            UI.Instance.ShowMenu();
			GamePlay.Instance.Reset();
		});
		SoundBase.PlayOneShot(SoundBase.Instance.click);
		TapticManager.Impact(ImpactFeedback.Light);
    }

	/// <summary>
	/// Only a successful video hides the panel and revives; on failure the panel stays open, so
	/// Retry remains available.
	/// </summary>
	public void OnReviveResult(bool success){
		if (success) {
			gameObject.SetActive (false);
			GamePlay.Instance.Revive ();
		} 
	}

    /// <summary>
    /// Assigned in Start, so it stays null until this panel has started once.
    /// </summary>
    public static EndGameUI Instance;
    public void Start()
    {
        Instance = this;
    }
}
