/*
 * On screens narrower than half their height, this widens the field of view, leans canvas scaling
 * toward height and places the score label at y -98. ExecuteInEditMode also runs it in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class CameraFix : MonoBehaviour
{
    public Camera main;
    public CanvasScaler canvasScaler;

    void Start()
    {
		if(main.aspect < 0.5f)
		{
			main.fieldOfView = 69;
			canvasScaler.matchWidthOrHeight = 0.9f;

			if(ProgressBar.Instance != null)
			{
				RectTransform scoreLabel = ProgressBar.Instance.scoreLabel.GetComponent<RectTransform>();

				Vector2 oldPos = scoreLabel.anchoredPosition;
				oldPos.y = -98;
				scoreLabel.anchoredPosition = oldPos;
			}
		}
    }
}
