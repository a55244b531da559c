/*
 * Drives two lid transforms that open a hole by shrinking to zero X scale while sliding apart. The
 * hole can open once and stay open, or run an endless randomized open and close cycle.
 */
using DG.Tweening;
using UnityEngine;

public class HoleOpener : MonoBehaviour
{
	public Transform lid1;
	public Transform lid2;

	public void KeepOpened(){
		float duration = 0.5f;
		lid1.DOScaleX(0f, duration);
		lid2.DOScaleX(0f, duration);
		lid1.DOLocalMoveX(-.7f, duration);
		lid2.DOLocalMoveX(.7f, duration);
	}

	public void Animate () {
		// The timings are rolled once per call, so one hole keeps a single rhythm while different
		// holes differ.
		float duration = Random.Range(0.2f, 0.5f);
		float openInterval = Random.Range(1f, 2f);
		float closedInterval = Random.Range(0f, 0.25f);
		Sequence seq = DOTween.Sequence();
	
		seq.Append(lid1.DOScaleX(0f, duration)).Join(lid1.DOLocalMoveX(-0.7f, duration))
			.Join(lid2.DOScaleX(0f, duration)).Join(lid2.DOLocalMoveX(0.7f, duration));
		seq.AppendInterval(openInterval);
		// Closed pose: X scale 0.52 at local X of -0.26 and 0.26.
		seq.Append(lid1.DOScaleX(0.52f, duration)).Join(lid1.DOLocalMoveX(-0.26f, duration))
			.Join(lid2.DOScaleX(0.52f, duration)).Join(lid2.DOLocalMoveX(0.26f, duration));
		seq.AppendInterval(closedInterval);
		seq.SetLoops(-1);
	}

}
