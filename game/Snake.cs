/*
 * A chain of pooled Sphere objects led by spheres[0]. CreateSphere spawns each new sphere at the
 * tail, and Follow moves the head to the player's position plus this snake's starting offset, then
 * pulls each later sphere to a set gap behind the one ahead. Spheres report their collisions back
 * to the methods here, which update the shared GameStats counters and the count label.
 * spheresInAir holds the spheres launched off a jump, and Sphere adds and removes them.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using TMPro;
using EZ_Pooling;
using TapticPlugin;

public class Snake : MonoBehaviour {
	public Player parent;
	public GameObject plusSphere_prefab;
	public GameObject sphere_prefab;
	public TextMeshPro countLabel;
	public List<Sphere> spheres;
	public List<Sphere> spheresInAir;

	Vector3 originPos;
	int previousCollectedIndex;

	int scoreToAdd;

	void Start () {
		scoreToAdd = 1;
		countLabel.gameObject.SetActive(!TESTING.removeSnakeCounter);
		// Cached offset from the player, added to the player position in Follow.
		originPos = transform.localPosition;
	}

	public void CreateSpheres (int count, bool isInitial) {
		for(int i = count - 1; i >= 0; i--) {
			CreateSphere();
			if (!isInitial) {
				// From() flies the sphere in from above and behind. Later-created spheres get
				// smaller i and so longer delays: with 5 spheres the delays run 0.55, 0.6, 0.65,
				// 0.7, 0.75 s.
				spheres[spheres.Count - 1].mesh.transform.DOLocalMove(new Vector3(0f, 2.25f, -3.75f), 0.5f).SetDelay(0.75f - i * 0.05f).From().SetEase(Ease.OutSine);
			}
		}
		// Marks whatever sphere is at the head, which is an older sphere if the list already held
		// some.
		spheres[0].SetFirst();
	}

	public void CreateSphere () {
		Vector3 spawn = Vector3.zero;
		// The first sphere spawns at the snake's position and later ones at the current tail.
		if(spheres.Count == 0) {
			spawn = transform.position;
		} else {
			spawn = spheres[spheres.Count - 1].transform.position;
		}
		Sphere newObj = EZ_PoolManager.Spawn(sphere_prefab.transform, spawn, Quaternion.identity).GetComponent<Sphere>();

		newObj.Reset(this);
		spheres.Add(newObj);
		GameStats.spheresCount++;
		countLabel.text = spheres.Count.ToString();

		GamePlay.Instance.allSpheres.Add(newObj);
		if(GameStats.isFever && !TESTING.trackingPoint) {
			newObj.feverParticles.Play();
		}
	}

	public void Follow () {

		if(spheres.Count == 0) {
			return;
		}

		spheres[0].UpdatePosition(parent.transform.position + originPos);
		float distance = 0.5f;

		for(int i = 1; i < spheres.Count; i++) {
			if(spheres[i].isOnJump) {
				// A sphere on a jump keeps a wider 0.65 gap instead of 0.5.
				distance = 0.65f;
			} else {
				distance = 0.5f;
			}
			Vector3 currentPoint = spheres[i].transform.position;
			Vector3 previousPoint = spheres[i - 1].transform.position;
			float currentDistance = Vector3.Distance(currentPoint, previousPoint);
			// A sphere closer than the gap is left where it is, so the chain only stretches and
			// never pushes. A sphere 0.8 behind its leader moves to exactly 0.5 behind along the
			// same line.
			if (currentDistance >= distance) {
				Vector3 newPosition = (currentPoint - previousPoint).normalized * distance; // vector distance
				spheres[i].UpdatePosition(newPosition + previousPoint);
			}
		}
	}

	//Setting first pivot to "0";
	//Other ones will follow it.
	//(line Follow() function).
	public void ChangePivot () {
		if (spheres.Count > 0) {
			spheres[0].SetFirst();
			Vector3 origin = spheres[0].transform.position;
			// Height goes to 0 and the player keeps its X, so only the player's Z moves to the new
			// head's Z.
			origin.y = 0;
			origin.x = parent.transform.position.x;
			parent.transform.position = origin;
		}
	}

	public void HitSphereToCollect (Vector3 atPosition, int collectedIndex) {
		GameStats.spheresToCollectCount++;
		GameStats.score += scoreToAdd;
		ProgressBar.Instance.UpdateScore();

		if(!TESTING.removePlus) {
			TextMeshPro plus = Object.Instantiate (plusSphere_prefab, atPosition + Vector3.up * 0.5f, Quaternion.identity).GetComponent<TextMeshPro>();
			plus.transform.localScale = Vector3.zero;
			plus.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.15f).SetEase(Ease.OutBack);
			plus.transform.DOBlendableMoveBy (new Vector3(0f, 1f, 5f), 1f);
			plus.DOFade(0f, 0.3f).SetDelay(0.5f);
			Destroy (plus.gameObject, 1f);
		}

		CreateSphere();

		// The combo clip index climbs with the total collected and stays on the last clip once it
		// passes the end of the array.
		int cmbIndex = Mathf.Clamp(GameStats.spheresToCollectCount, 0, SoundBase.Instance.combo.Length - 1);

		SoundBase.PlayOneShot (SoundBase.Instance.combo [cmbIndex], 0.25f);
		TapticManager.Impact (ImpactFeedback.Midium);
	}

	public void HitSpike() {
		GameStats.spheresCount--;
		GameStats.ringMissed = true;
		GamePlay.Instance.CheckEnd();

		SoundBase.PlayOneShot(SoundBase.Instance.hitSpikes, 0.5f);
	}

	public void HitObstacle () {
		countLabel.text = spheres.Count.ToString();
		GameStats.spheresCount--;
		// When the shared count across all snakes reaches zero, the game ends.
		if (GameStats.spheresCount == 0) {
			countLabel.enabled = false;
			GamePlay.Instance.EndGame();
		}
		// A snake with no spheres left in its list destroys itself.
		if (spheres.Count == 0) {
			Destroy(gameObject);
		}
		SoundBase.PlayOneShot(SoundBase.Instance.hitObstacle);
	}

	public void Explode () {
		foreach(Sphere sphere in spheres) {
			// Each sphere goes back to the pool rather than being destroyed.
			sphere.Despawn();
		}
		Destroy(gameObject);
	}
}
