/*
 * Switches between the menu, skins and end-game panels through a static Instance set in Awake.
 * Play and PlaySwipe both hide the menu and end screen, disable the GraphicRaycaster so the UI
 * stops taking input during play, and start GamePlay. Only Play adds the click sound and haptics.
 * ShowEnd, ShowMenu and ShowWin turn the raycaster back on.
 */
using DG.Tweening;
using TapticPlugin;
using UnityEngine;
using UnityEngine.UI;

public class UI : MonoBehaviour {
    public static UI Instance;

    public GraphicRaycaster raycaster;
    public GameObject banner;
    public GameObject menu;
    public GameObject skins;
    public GameObject endGame;

    public DailyRewards dailyRewards;

    private void Awake() {
        Instance = this;
        // Daily rewards are checked once, when this component wakes.
        dailyRewards.Check();
    }

    public void Play() {
        raycaster.enabled = false;
        menu.SetActive(false);
        endGame.SetActive(false);
        GamePlay.Instance.Play();
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        TapticManager.Impact(ImpactFeedback.Light);
    }

    public void PlaySwipe() {
        raycaster.enabled = false;
        menu.SetActive(false);
        endGame.SetActive(false);
        GamePlay.Instance.Play();
    }

    public void ShowEnd() {
        raycaster.enabled = true;
        endGame.SetActive(true);
    }

    public void ShowMenu() {
        raycaster.enabled = true;
        menu.SetActive(true);
        endGame.SetActive(false);
    }

    public void ShowSkins() {
        skins.SetActive(true);
        menu.SetActive(false);
    }

    public void HideSkins() {
        skins.SetActive(false);
        menu.SetActive(true);
    }

    public void ShowWin() {
        raycaster.enabled = true;
        menu.SetActive(true);
    }

}
