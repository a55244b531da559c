using DG.Tweening;
using UnityEngine;

/// <summary>
/// The floor of one stage, with its pickups; GamePlay instantiates one per stage.
/// </summary>
public class Platform : MonoBehaviour
{
    public SphereToCollect[] sphereToCollects;
    public ParticleSystem winParticles;

    void Start()
    {
        // Pickups take the current sphere colour, so a new stage shows the chosen skin (and fever).
        foreach (SphereToCollect item in sphereToCollects)
        {
            item.mesh.material = GamePlay.Instance.sphereColorMaterial;
        }
    }

    /// <summary>
    /// The cleared platform drops away and is destroyed, as Rings.Explode does for rings.
    /// </summary>
    public void Explode()
    {
        transform.DOKill();
        transform.DOMoveY(-12f, 0.5f).SetEase(Ease.InSine);
        Destroy(gameObject, 1f);
    }
}
