/*
 * Declares an empty component with no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DailyRewardsButton : MonoBehaviour {
}
