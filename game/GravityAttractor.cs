/*
 * Pulls each non-null Sphere inside its trigger toward this object's position every frame. The
 * trigger callbacks add and remove spheres from a set, and Update reads that set.
 */
using System.Collections.Generic;
using UnityEngine;

public class GravityAttractor : MonoBehaviour {
    public float strengthOfAttraction = 250000000000000;
    public HashSet<Sphere> affectedSpheres;

    private void Start () {
        affectedSpheres = new HashSet<Sphere>();
    }

    private void OnTriggerEnter (Collider other) {
        Sphere sphere = other.gameObject.GetComponent<Sphere>();
        affectedSpheres.Add(sphere);
    }

    private void OnTriggerExit (Collider other) {
        Sphere sphere = other.gameObject.GetComponent<Sphere>();
        if(sphere != null) {
            affectedSpheres.Remove(sphere);
        }
    }

    private void Update () {
        foreach (Sphere sphere in affectedSpheres) {
            if (sphere != null) {
                Vector3 direction = transform.position - sphere.transform.position;
                // The force grows with distance because direction is not normalized. Acceleration
                // mode ignores the sphere's mass.
                sphere.rigid.AddForce(strengthOfAttraction * direction, ForceMode.Acceleration);
            }
        }
    }
}
