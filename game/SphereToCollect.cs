using UnityEngine;

/// <summary>
/// A pickup on layer 9; Sphere adds one sphere to the snake when it touches it.
/// </summary>
public class SphereToCollect : MonoBehaviour
{
    public MeshRenderer mesh;
    public int index;

    private void OnTriggerEnter(Collider other)
    {
        // Hidden at once, as Gem does, so one pickup adds one sphere.
        gameObject.SetActive(false);
    }
}
