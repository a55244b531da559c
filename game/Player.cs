/*
 * Owns one or two Snake children and moves them forward. CreateSpheres builds the snakes,
 * StartMoving or StartMovingImmidiately ramps up the speed, and Move, called from outside,
 * advances this object and has each snake follow. Ring hits and misses update the shared GameStats
 * counters and then call GamePlay.CheckEnd, and Explode tears down the snakes and this object.
 */
using UnityEngine;
using DG.Tweening;
using TapticPlugin;

public class Player : MonoBehaviour {

	public GameObject snake_prefab;

	public Snake snake1;
	public Snake snake2;

	public bool followCam;
	public bool isMoving;

	public bool isDone;

	public float initialSpeed;

	public bool CHEAT_isMoving;

	bool snakeToHoleAnimation;

	public void CreateSpheres (int count, bool isInitial) {
		// Reset here because each Snake.CreateSphere increments it again.
		GameStats.spheresCount = 0;
		snake1 = Instantiate(snake_prefab, Vector3.zero, Quaternion.identity).GetComponent<Snake>();

		snake1.transform.SetParent(transform);
		snake1.transform.localPosition = Vector3.zero;
		snake1.parent = this;

		// A second snake appears only once feverCounter is at least 1 and there are at least two
		// spheres to share.
		if(GameStats.feverCounter >= 1 && count > 1) {
			snake2 = Instantiate(snake_prefab, Vector3.zero, Quaternion.identity).GetComponent<Snake>();
			snake2.transform.SetParent(transform);
			snake2.parent = this;
			if (DalmevanSauce.GetPlayerCohort() == "Double snake closer") {
				snake2.transform.localPosition = Vector3.right * 0.3f;
				snake1.transform.localPosition = Vector3.left * 0.3f;
			} else {
				snake2.transform.localPosition = Vector3.right * 0.5f;
				snake1.transform.localPosition = Vector3.left * 0.5f;
			}

			int count1 = 0;
			int count2 = 0;

			// An odd count gives the extra sphere to the first snake, so 7 splits into 4 and 3.
			if(count % 2 == 0) {
				count1 = count / 2;
				count2 = count / 2;
			} else {
				count1 = count / 2 + 1;
				count2 = count / 2;
			}

			snake1.CreateSpheres(count1, isInitial);
			snake2.CreateSpheres(count2, isInitial);
		} else {
			snake1.CreateSpheres(count, isInitial);
		}
	}

	public void SetFever () {
		if(!TESTING.trackingPoint) {
			if (snake1 != null) {
				foreach (Sphere sphere in snake1.spheres) {
					sphere.feverParticles.Play();
				}
			}
			if (snake2 != null) {
				foreach (Sphere sphere in snake2.spheres) {
					sphere.feverParticles.Play();
				}
			}
		}
	}

	public void StartMovingImmidiately () {
		followCam = true;
		isMoving = true;
		// Tweens initialSpeed, the value Move reads, to 10 over 0.5 s on the fixed update.
		DOTween.To(() => initialSpeed, x => initialSpeed = x, 10f, .5f).SetUpdate(UpdateType.Fixed);
	}

	public void StartMoving (bool isInitial = false) {
		followCam = true;
		DOVirtual.DelayedCall(0.5f, () => {
			isMoving = true;
			// The first start ramps over 4 s and later starts over 0.5 s, each after a 0.5 s
			// delay.
			DOTween.To(() => initialSpeed, x => initialSpeed = x, 10f, isInitial ? 4 : 0.5f).SetUpdate(UpdateType.Fixed);
		});
	}

	public void Move () {
		// Also runs while followCam is off, which a sphere hitting a jump sets. With
		// CHEAT_isMoving the snakes keep following while this object stays put.
		if(isMoving || !followCam || CHEAT_isMoving) {
			if(!CHEAT_isMoving) {
				transform.position += Vector3.forward * initialSpeed * Time.smoothDeltaTime;
			}
			if (snake1 != null) {
				snake1.Follow();
			}
			if (snake2 != null) {
				snake2.Follow();
			}
		}
	}

	public void HitRingIn () {
		// A ring hit scores 1, or 2 in fever.
		GameStats.score += 1;
		if(GameStats.isFever) {
			GameStats.score += 1;
		}
		ProgressBar.Instance.UpdateScore();
		GameStats.spheresIn++;
		// Each sphere that passes or misses a ring leaves the live count before CheckEnd runs.
		GameStats.spheresCount--;

		GamePlay.Instance.CheckEnd();

		SoundBase.PlayOneShot(SoundBase.Instance.hitRingIn);
		TapticManager.Impact(ImpactFeedback.Light);
	}

	public void MissRingIn () {
		GameStats.ringMissed = true;
		GameStats.spheresCount--;
		GamePlay.Instance.CheckEnd();

		SoundBase.PlayOneShot(SoundBase.Instance.missRing);
	}

	public void Explode () {
		if (snake1 != null) {
			snake1.Explode();
		}
		if (snake2 != null) {
			snake2.Explode();
		}
		Destroy(gameObject);
	}
}
