using UnityEngine;

/// <summary>
/// The swipe hint shown on level 1's first platform.
/// </summary>
public class Tutorial : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
