/*
 * Runs a five-second radial countdown each time the button is enabled; Revive hands control to the
 * parent EndGameUI, while timeout or ReviveNo stops the tween and hides the button.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ReviveButton : MonoBehaviour {
    public EndGameUI parent;
    public Image radial;
    public Tweener toReviveTween;

    public void OnEnable() {
        radial.fillAmount = 1;
        toReviveTween = radial.DOFillAmount(0, 5).SetEase(Ease.Linear)
            .OnComplete(ReviveNo);
    }

    public void Revive() {
        if (toReviveTween != null) toReviveTween.Kill();
        parent.ReviveYes();
    }

    public void ReviveNo() {
        if (toReviveTween != null) toReviveTween.Kill();
        gameObject.SetActive(false);
    }
}
