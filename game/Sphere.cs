/*
 * One pooled ball in a snake. Reset readies it on every spawn, SetFirst marks it as the head, and
 * the TESTING helpers toggle its visuals. Physics callbacks drive its state: a layer 8 collision
 * sets isOnJump, a layer 8 trigger then launches it with gravity into spheresInAir, and layer 9
 * contacts either explode it, break the obstacle in fever, or let it through in cheat mode.
 * Explode and ExplodeIn take it out of the snake, pass the head role on if it was first, and
 * despawn it 0.5 s later.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using EZ_Pooling;

public class Sphere : MonoBehaviour {
	public Snake snake;

	public MeshRenderer mesh;
	public TrailRenderer trail;

	public Rigidbody rigid;
	public Collider coll;

	public ParticleSystemRenderer explodeParticlesRenderer;
	public ParticleSystem explodeParticles;
	public ParticleSystem feverParticles;


	public SpriteRenderer TESTING_trackingPoint;
	public ParticleSystem TESTING_feverParticles;

	public bool isFirst;
	public bool isReleased;
	public bool isOnJump;
	public bool isOnRing;
	public bool exploded;

	Vector3 originPos;

	public void Reset (Snake onSnake) {
		// Pooled objects keep their old state, so every flag, transform and physics value is put
		// back here before reuse.
		snake = onSnake;

		// Spheres that are not the head use layer 11. SetFirst and HitJump switch a sphere to
		// layer 10.
		gameObject.layer = 11;

		isReleased = false;
		isFirst = false;
		exploded = false;
		isOnJump = false;
		isOnRing = false;
		originPos = Vector3.zero;
		transform.localScale = Vector3.one;
		transform.rotation = Quaternion.identity;
		rigid.position = transform.position;
		rigid.ResetInertiaTensor();
		rigid.velocity = Vector3.zero;
		rigid.angularVelocity = Vector3.zero;
		rigid.useGravity = false;
		rigid.isKinematic = true;
		rigid.isKinematic = false;
		coll.enabled = true;
		mesh.enabled = true;
		mesh.material = GamePlay.Instance.sphereColorMaterial;
		// The particles use the same material as the mesh so the burst matches the current sphere
		// colour.
		explodeParticlesRenderer.material = GamePlay.Instance.sphereColorMaterial;
		trail.Clear();

		TESTING_update ();
	}

	public void SetFirst () {
		gameObject.layer = 10;
		isFirst = true;

		TESTING_update ();
	}

	void TESTING_update () {
		if (isFirst) {
			if (TESTING.Instance != null) {
				TESTING_change ();
			}
		//Sphere is not first, will either follow the first sphere
		//or take the gfx of being the tracking point
		} else {
			if (TESTING.Instance != null) {
				TESTING_change ();
			}
			if (TESTING.Instance != null && TESTING.trackingPoint) {
				mesh.enabled = false;
				TESTING_trackingPoint.enabled = false;
			}
		}
	}

	public void TESTING_change () {
		trail.enabled = !TESTING.removeTrail;
		mesh.shadowCastingMode = TESTING.removeShadow ? UnityEngine.Rendering.ShadowCastingMode.Off : UnityEngine.Rendering.ShadowCastingMode.On;
		mesh.enabled = !TESTING.trackingPoint;
		TESTING_trackingPoint.enabled = TESTING.trackingPoint;
	}

	private void OnTriggerEnter (Collider other) {
		if(exploded) {
			return;
		}
		if(other.gameObject.layer == 8) {
			ReleaseFromJump();
		} else if (other.gameObject.layer == 9 && !isReleased) {
			SphereToCollect sphere = other.gameObject.GetComponent<SphereToCollect>();
			// Only spheres still in the chain collect. Released ones pass through.
			snake.HitSphereToCollect(transform.position, sphere.index);
		}
	}

	private void OnCollisionEnter (Collision collision) {
		if(exploded) {
			return;
		}
		if(collision.gameObject.layer == 8) {

			HitJump();

		} else if(collision.gameObject.layer == 9) {

			if(!TESTING.cheat) {
				// Once released, any layer 9 hit counts as a spike: the sphere explodes and the
				// ring is marked missed.
				if(isReleased) {
					Explode();
					snake.HitSpike();
				} else if(GameStats.isFever) {
					Obstacle obstacle = collision.gameObject.GetComponent<Obstacle>();
					if(obstacle != null) {
						obstacle.Explode();
					}
				} else {
					Explode();
					snake.HitObstacle();
				}
			} else {
				// In cheat mode a released sphere still scores as a ring hit, but the ring is
				// marked missed.
				if(isReleased) {
					ExplodeIn(false);
					GameStats.ringMissed = true;

					snake.parent.HitRingIn();
					
				} else if(GameStats.isFever) {
					Obstacle obstacle = collision.gameObject.GetComponent<Obstacle>();
					if(obstacle != null) {
						obstacle.Explode();
					}
				} else {
					// In cheat mode the last sphere is never lost. CHEAT_isMoving keeps the snake
					// following while the player stays put, until OnCollisionExit clears it.
					if(snake.spheres.Count == 1) {
						snake.parent.CHEAT_isMoving = true;
					} else {
						Explode();
						snake.HitObstacle();
					}
				}
			}
		} else if(isReleased) {
			HitRingSurface();
		}
	}

	private void OnCollisionExit (Collision collision) {
		if(TESTING.cheat && collision.gameObject.layer == 9) {
			snake.parent.CHEAT_isMoving = false;
		}
	}

	public void UpdatePosition (Vector3 position) {
		if(isOnJump) {
			// On a jump, height rises one for one with forward travel from the take-off point, so
			// 2 units past it along Z puts the sphere 2 units higher.
			position.y = originPos.y + position.z - originPos.z;
		} else if(!isReleased) {
			position.y = transform.position.y;
		} else {
			// Released spheres take only X from the chain. Physics moves them in Y and Z.
			position.y = transform.position.y;
			position.z = transform.position.z;
		}
		transform.position = position;
	}

	public void HitRingSurface () {
		isOnRing = true;
		snake.spheresInAir.Remove(this);
	}

	public void HitJump () {
		if(isOnJump || isReleased) {
			return;
		}
		isOnJump = true;
		// Stored as the take-off point for the ramp height in UpdatePosition.
		originPos = transform.position;

		gameObject.layer = 10;

		// Clearing followCam keeps Player.Move running the follow step even when isMoving is
		// false.
		snake.parent.followCam = false;
		snake.countLabel.gameObject.SetActive(false);
	}

	public void ReleaseFromJump () {
		if(!isOnJump || isReleased) {
			return;
		}
		isOnJump = false;
		isReleased = true;
		rigid.useGravity = true;
		// Launches the sphere up and forward at 7 units per second on each axis, now under
		// gravity.
		rigid.velocity = new Vector3(0f, 7f, 7f);
		snake.spheresInAir.Add(this);
		// Removing the sphere from the chain before ChangePivot makes the next one in line the new
		// spheres[0].
		snake.spheres.Remove(this);
		if(isFirst) {
			snake.ChangePivot();
		}
	}

	public void Explode () {
		if(exploded) {
			return;
		}
		exploded = true;
		snake.spheres.Remove(this);
		if(isFirst) {
			snake.ChangePivot();
		}
		coll.enabled = false;
		mesh.enabled = false;

		if(!TESTING.trackingPoint) {
			var main = explodeParticles.main;
			main.startColor = mesh.material.color;
			explodeParticles.Play();
		}
		// The delay lets the particle burst play before the object returns to the pool.
		Invoke("Despawn", 0.5f);
	}

	public void ExplodeIn (bool missed) {
		if(exploded) {
			return;
		}
		exploded = true;
		snake.spheres.Remove(this);
		if(isFirst) {
			snake.ChangePivot();
		}
		if(!missed) {
			// A hit slides the sphere to X 0 while it shrinks. A miss only shrinks it.
			transform.DOMoveX(0f, 0.25f).SetDelay(0.25f);
		}
		transform.DOScale(0f, 0.25f).SetDelay(0.25f);

		Invoke("Despawn", 0.5f);
	}

	public void Despawn () {
		EZ_PoolManager.Despawn(transform);
	}
}
