/*
 * Drives a collapsible settings panel with sound, vibration, GDPR and purchase buttons. Toggle
 * flips a local flag and fades the panel's CanvasGroup in or out over a quarter second. OnEnable
 * resets that flag and hides the panel, so the bar always opens collapsed. The sound and vibration
 * toggles flip shared flags on SoundBase and Main and swap their icons to match. As a purchase
 * delegate registered in Awake, it enables premium and hides the banner when a purchase completes.
 */
using DG.Tweening;
using TapticPlugin;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class SettingsBar : MonoBehaviour, IPurchaseDelegate {
    public CanvasGroup canvasGroup;
    public GameObject GDPRButton;
    public GameObject soundButton;
    public GameObject restorePurchaseButton;
    public Sprite vibrateOff;
    public Sprite vibrateOn;
    public Image vibrateImage;
    public Sprite soundOff;
    public Sprite soundOn;
    public Image soundImage;

    private bool isActive = false;

    private void Awake() {
        // Registering in Awake rather than OnEnable means it happens once per component, not on
        // every re-enable.
        DalmevanSauce.RegisterPurchaseDelegate(this);
    }

    private void Start(){
        restorePurchaseButton.SetActive(false);
    }

    private void OnEnable() {
        // The icons are re-read from the shared flags on each enable, so they match the current
        // settings.
        vibrateImage.sprite = Main.vibrate ? vibrateOn : vibrateOff;
        soundImage.sprite = SoundBase.Instance.hasSound ? soundOn : soundOff;

        // Resetting isActive together with hiding the panel keeps the next Toggle call a Show.
        isActive = false;
        canvasGroup.gameObject.SetActive(false);

        soundButton.SetActive(true);
    }

    public void Toggle() {
        isActive = !isActive;
        if (isActive) {
            Show();
        } else {
            Hide();
        }
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        TapticManager.Impact(ImpactFeedback.Light);
    }

    public void Show() {
        canvasGroup.gameObject.SetActive(true);
        canvasGroup.alpha = 0;
        // The GDPR button stays hidden until the applicability callback answers, and is shown only
        // if that answer is true.
        GDPRButton.SetActive(false);
        DalmevanSauce.RequestGdprApplicability(delegate(bool isApplicable) {
            GDPRButton.SetActive(isApplicable);
        });

        // DOKill stops a half-finished fade, so a quick Show after Hide is not deactivated later
        // by the old Hide's OnComplete.
        canvasGroup.DOKill();
        canvasGroup.DOFade(1, .25f);
    }

    public void Hide() {
        canvasGroup.DOKill();
        // The panel is deactivated only once the fade reaches zero, so it stays visible while
        // fading out.
        canvasGroup.DOFade(0, .25f).OnComplete(() => {
            canvasGroup.gameObject.SetActive(false);
        });
    }

    public void ToggleSound() {
        if (SoundBase.Instance.hasSound) {
            soundImage.sprite = soundOff;
            SoundBase.Instance.hasSound = false;
        } else {
            soundImage.sprite = soundOn;
            SoundBase.Instance.hasSound = true;
        }
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        TapticManager.Impact(ImpactFeedback.Light);
    }

    public void ToggleVibrate() {
        if (Main.vibrate) {
            vibrateImage.sprite = vibrateOff;
            Main.vibrate = false;
        } else {
            vibrateImage.sprite = vibrateOn;
            Main.vibrate = true;
        }
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        TapticManager.Impact(ImpactFeedback.Light);
    }

    public static string noads = "";

    public void BuyNoAds() {
        DalmevanSauce.Purchase(noads);
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        TapticManager.Impact(ImpactFeedback.Light);
    }

    public void RestorePurchase() {
        DalmevanSauce.RestorePurchases();
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        TapticManager.Impact(ImpactFeedback.Light);
    }

    public void ShowGDPR() {
        DalmevanSauce.ShowGDPRSettings(null);
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        TapticManager.Impact(ImpactFeedback.Light);
    }

    public void OnInitializeSuccess() {}

    public void OnInitializeFailure(InitializationFailureReason reason) {}

    /// <summary>
    /// Any completed product turns on premium and removes the banner, whatever its productId.
    /// </summary>
    public void OnPurchaseComplete(string productId) {
        DalmevanSauce.EnablePremium();
        DalmevanSauce.HideBanner();
    }

    public void OnPurchaseFailure(string productId, PurchaseFailureReason reason) {}
}
