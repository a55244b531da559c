/*
 * A collectible gem that spins and bobs forever. On any trigger contact it adds to the score,
 * shows a floating plus label, plays sound and haptics, then shrinks away and removes itself. Hit
 * does the scoring and feedback and Explode does the teardown, and OnTriggerEnter calls them in
 * that order.
 */
using DG.Tweening;
using EZ_Pooling;
using TMPro;
using UnityEngine;
using TapticPlugin;


public class Gem : MonoBehaviour {
	public GameObject plusGem_prefab;
	public GameObject collectParticles_prefab;

	public Collider coll;
	public MeshRenderer mesh;

	private void Start () {
		// Each loop adds 360 degrees about local Z over 2.5 s, and the loops are incremental and
		// linear, so the spin never stops or eases.
		mesh.transform.DOLocalRotate(Vector3.forward * 360f, 2.5f, RotateMode.LocalAxisAdd).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
		mesh.transform.DOLocalMoveY(0.5f, 0.5f).SetLoops(-1, LoopType.Yoyo);
	}

	private void OnTriggerEnter (Collider other) {
		Hit();
		Explode();
	}

	public void Hit () {
		// A gem is worth 1 plus the level, counted twice in fever: at level 3 it gives 4, or 8 in
		// fever.
		GameStats.score += 1 + Main.level;
		if(GameStats.isFever) {
			GameStats.score += 1 + Main.level;
		}
		ProgressBar.Instance.UpdateScore();

		if(!TESTING.removePlus) {
			//are spawning prefab and saving it refernece
			TextMeshPro plus = Object.Instantiate(plusGem_prefab, Camera.main.transform.position + new Vector3(1.25f, 3.25f, 10f), Quaternion.identity).GetComponent<TextMeshPro>();

			// Change diamond text accoridng to level, doubled in fever
			plus.text = "+" + ((1 + Main.level) * (GameStats.isFever ? 2 : 1)).ToString();
			// The label starts at zero scale so the scale tween below pops it in.
			plus.transform.localScale = Vector3.zero;

			//Are Scaling gameobject
			plus.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.15f).SetEase(Ease.OutBack);

			//Are moveing gameobject
			plus.transform.DOBlendableMoveBy(new Vector3(-0.1f, 0f, -1f), 1f);

			//Are fading gameobject
			plus.DOFade(0f, 0.3f).SetDelay(0.5f);

			//Are destroying gameobject after its effect ended
			Destroy(plus.gameObject, 1f);
		}

		SoundBase.PlayOneShot(SoundBase.Instance.diamond);
		TapticManager.Impact(ImpactFeedback.Midium);
	}

	public void Explode () {
		// Disabling the collider first keeps another trigger from scoring the same gem during the
		// 0.5 s shrink.
		coll.enabled = false;
		// Kills the endless spin and bob tweens so they do not run alongside the shrink tween.
		mesh.transform.DOKill();
		mesh.transform.DOScale(0f, 0.5f);
		GameObject collectParticles = Instantiate(collectParticles_prefab.transform, transform.position, Quaternion.identity).gameObject;
		// The particles are reparented so they stay after this gem object is destroyed.
		collectParticles.transform.SetParent(transform.parent, true);
		Destroy(gameObject, 0.5f);
	}
}
