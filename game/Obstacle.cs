using UnityEngine;

public class Obstacle : MonoBehaviour
{
    /// <summary>
    /// Broken by a sphere in fever: the collider goes off at once, so no other sphere hits it.
    /// </summary>
    public void Explode()
    {
        GetComponent<Collider>().enabled = false;
        Destroy(gameObject);
    }
}
