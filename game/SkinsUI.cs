/*
 * Lists the skin buttons. Any button whose unlock level is above Main.level is locked, and the one
 * matching Main.skin is marked as selected. Set moves the selection and stores the skin index, and
 * Back closes the screen and refreshes the player's skin.
 */
using TapticPlugin;
using UnityEngine;

public class SkinsUI : MonoBehaviour {
    public SkinsButton[] buttons;
    public SkinsButton set;

    private void OnEnable() {
        foreach (var button in buttons) {
            if (Main.level < button.levelUnlocked) {
                button.Locked();
                continue;
            }
            if (Main.skin == button.index) {
                button.Set();
                set = button;
            } else {
                button.Unset();
            }
        }
    }

    public void Set(SkinsButton button) {
        // Locked buttons ignore taps and leave the selection unchanged.
        if (button.isLocked) return;
        if (set != null) set.Unset();
        set = button;
        set.Set();
        Main.skin = button.index;
    }

    public void Back() {
        UI.Instance.HideSkins();
        GamePlay.Instance.UpdateSkin();
        SoundBase.PlayOneShot(SoundBase.Instance.click);
        TapticManager.Impact(ImpactFeedback.Light);
    }

}
