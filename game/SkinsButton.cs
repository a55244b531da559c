using UnityEngine;

/// <summary>
/// One skin in SkinsUI; its button press calls SkinsUI.Set with this button.
/// </summary>
public class SkinsButton : MonoBehaviour
{
    public int index;
    public int levelUnlocked;
    public bool isLocked;
    public GameObject lockImage;
    public GameObject selectedImage;

    public void Locked()
    {
        isLocked = true;
        lockImage.SetActive(true);
        selectedImage.SetActive(false);
    }

    /// <summary>
    /// Set and Unset are called only on unlocked buttons, so both clear the lock.
    /// </summary>
    public void Set()
    {
        isLocked = false;
        lockImage.SetActive(false);
        selectedImage.SetActive(true);
    }

    public void Unset()
    {
        isLocked = false;
        lockImage.SetActive(false);
        selectedImage.SetActive(false);
    }
}
