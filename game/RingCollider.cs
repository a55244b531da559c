/*
 * Decides whether a sphere entering this trigger went through the ring or missed it.
 */
using UnityEngine;

public class RingCollider : MonoBehaviour {
    public Rings ringBase;

    private void OnTriggerEnter (Collider other) {
        Sphere sphere = other.gameObject.GetComponent<Sphere>();
        if (sphere.exploded) {
            return;
        }
        // A sphere within 2.5 units of the ring centre counts as a hit. Anything farther out is a
        // miss and still removes the sphere.
        if(Vector3.Distance(sphere.transform.position, ringBase.ring.position) < 2.5f) {
            ringBase.Hit(sphere.transform.position);
            GamePlay.Instance.player.HitRingIn();
            sphere.ExplodeIn(false);
        } else {
            GamePlay.Instance.player.MissRingIn();
            sphere.ExplodeIn(true);
        }
    }
}
