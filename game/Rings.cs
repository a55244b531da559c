/*
 * Animates one ring obstacle with DOTween. Start hides the attractor, tilts the rotator back and
 * forth about Y or Z, gives the ring a spin or sway and tints the hole with the game color. Tilts
 * act on rotator and spins on ring, so both run together. SpawnGems places three gems clear of
 * layer 9 colliders, and ShowPlus pops a floating combo label. MoveOnNext, MoveDown and Explode
 * run the exit animations; MoveOnNext stops the rotator and ring loops first.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(MeshCollider))]
public class Rings : MonoBehaviour
{
    public GameObject gem_prefab, hitRing_label, gems;
    public GravityAttractor attractor;
    public ParticleSystem inParticles;
    public Transform rotator;
    public Transform ring;
    public MeshRenderer hole;
    public Collider checker;
    public Transform holeCenter;
    public Vector3 centerOffset;
    public int index;
    /// <summary>
    /// Set only by AddSideRotation and read by AddRingRotation, so the tilt must be added before
    /// the ring spin, as Start does.
    /// </summary>
    public bool sideRotation;

    public virtual void Start()
    {
        if (attractor != null)
            attractor.gameObject.SetActive(false);

        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            AddSideRotation();
        }
        else
            AddSideZRotation();

        AddRingRotation();

        hole.material.color = GameStats.color;
    }

    public void AddSideRotation()
    {
        sideRotation = true;
        float dur = UnityEngine.Random.Range(2f, 4f);
        // ang is the swing amplitude: the rotator starts at -ang and yoyos to +ang, so a draw of
        // 20 gives a 40 degree sweep. Indices 1 and 3 get a narrower 5 to 15.
        float ang = UnityEngine.Random.Range(10f, 25);

        if (index == 1 || index == 3)
            ang = UnityEngine.Random.Range(5f, 15);

        Quaternion rotation = rotator.localRotation;
        rotation.eulerAngles = new Vector3(0, -ang, 0);
        rotator.localRotation = rotation;

        // Both branches tween to the same angle; the coin flip only picks an eased swing or a
        // constant-speed one.
        if (UnityEngine.Random.Range(0, 2) == 0)
            rotator.DOLocalRotate(new Vector3(0, ang, 0), dur).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
        else
            rotator.DOLocalRotate(new Vector3(0, ang, 0), dur).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// Same as AddSideRotation but about Z, with faster cycles; it does not set sideRotation or
    /// narrow the angle for indices 1 and 3.
    /// </summary>
    public void AddSideZRotation()
    {
        float dur = UnityEngine.Random.Range(1.5f, 3f);
        float ang = UnityEngine.Random.Range(10f, 25);

        Quaternion rotation = rotator.localRotation;
        rotation.eulerAngles = new Vector3(0, 0, -ang);
        rotator.localRotation = rotation;

        if (UnityEngine.Random.Range(0, 2) == 0)
            rotator.DOLocalRotate(new Vector3(0, 0, ang), dur).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
        else
            rotator.DOLocalRotate(new Vector3(0, 0, ang), dur).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }

    public void AddRingRotation()
    {
        // Indices 1 and 3 start turned 90 degrees to one side and sway to a random angle on that
        // same side. For example, isRight with start 100 swings between 90 and 100 degrees.
        if (index == 1 || index == 3)
        {
            float _dur = UnityEngine.Random.Range(5f, 10);
            float start = UnityEngine.Random.Range(0f, 360f);

            bool isRight = UnityEngine.Random.Range(0, 2) == 0;

            if (isRight)
            {
                start = UnityEngine.Random.Range(45f, 135);
            }
            else
            {
                start = UnityEngine.Random.Range(-45f, -135);
            }

            ring.localRotation = Quaternion.Euler(0, isRight ? 90f : -90f, 0);
            ring.DOLocalRotate(new Vector3(0, start, 0), _dur).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
        }
        else
        {
            // Fast spins of one turn every 0.5 to 1.5 s happen only outside the finish, without a
            // Y tilt, and for indices 0, 2, 4 and 5. LocalAxisAdd with Incremental loops keeps
            // adding 360 degrees, so the spin never reverses.
            if (!GameStats.isFinish && !sideRotation && (index == 0 || index == 2 || index == 4 || index == 5))
            {
                float _dur = UnityEngine.Random.Range(.5f, 1.5f);
                float to = UnityEngine.Random.Range(0, 2) == 0 ? 360 : -360;

                ring.DOLocalRotate(new Vector3(0, to, 0), _dur, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
            }
            else
            {
                // Otherwise a coin flip picks a slow full turn every 5 to 10 s or a yoyo sway to a
                // random Y angle.
                if (UnityEngine.Random.Range(0, 2) == 0)
                {
                    float _dur = UnityEngine.Random.Range(5f, 10f);
                    float to = UnityEngine.Random.Range(0, 2) == 0 ? 360 : -360;
                    ring.DOLocalRotate(new Vector3(0, to, 0), _dur, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
                }
                else
                {
                    float _dur = UnityEngine.Random.Range(5f, 10f);
                    float _dir = UnityEngine.Random.Range(0f, 360f);
                    ring.DOLocalRotate(new Vector3(0, _dir, 0), _dur).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
                }
            }
        }
    }

    public void SpawnGems()
    {
        // For each gem, it draws points within radius 2 at local height 1.9 and retries while a
        // 0.65-radius sphere at that world point overlaps layer 9. After 10 draws, the last point
        // is kept even if it overlaps.
        for (int iter = 0; iter < 3; iter++)
        {
            Vector3 pos = new Vector3(0, 1.9f, 0);
            int count = 0;
            do
            {
                count++;
                Vector2 offset = UnityEngine.Random.insideUnitCircle * 2f;
                pos.x = offset.x;
                pos.z = offset.y;
            } while (count < 10 && Physics.CheckSphere(ring.TransformPoint(pos), 0.65f, 1 << 9));

            CreateGem(pos);
        }
    }

    public void CreateGem(Vector3 position)
    {
        // Parented to ring with a local position, so the gem turns along with the ring.
        GameObject gemGameObject = Instantiate(gem_prefab, ring);
        gemGameObject.transform.localPosition = position;
    }

    public void ShowPlus(float posX)
    {
        GameObject plusGameObject = Instantiate(hitRing_label);
        var plusText = plusGameObject.GetComponent<TMPro.TextMeshPro>();
        var plusTextColor = plusText.color;
        plusTextColor.a = 1f;
        plusText.color = plusTextColor;
        // The label is parented to the camera first, then placed in world space at x posX, height
        // 4, and 0.5 short of this ring's z.
        plusText.transform.SetParent(Camera.main.transform);
        plusText.transform.position = new Vector3(posX, 4, transform.position.z - 0.5f);
        plusText.transform.localScale = Vector3.zero;

        // The label grows in over 0.3 s and rises 2 units over 1 s. From 0.5 s it fades and grows
        // to 1.5 by 0.8 s, and it is destroyed at 1 s.
        plusText.transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f).SetEase(Ease.OutBack);
        plusText.transform.DOBlendableMoveBy(Vector3.up * 2, 1, false).SetEase(Ease.OutBack);
        plusText.text = "+" + GameStats.combo;

        plusText.DOFade(0f, 0.3f).SetDelay(0.5f);
        plusText.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.3f).SetDelay(0.5f);

        Destroy(plusGameObject, 1f);
    }

    public virtual void Hit(Vector3 position)
    {
        inParticles.Play();
    }

    public void ShowDone()
    {
    }

    /// <summary>
    /// Turns off the checker, all child colliders and the attractor so nothing more registers. It
    /// stops the loops and levels rotator and ring, slides back 2.5 over 1 s, then lifts 5 and
    /// backs 5 more over 0.5 s, and is destroyed at 2 s when both moves finish.
    /// </summary>
    public virtual void MoveOnNext()
    {
        if (checker != null)
            checker.enabled = false;

        Collider[] colliders = gameObject.GetComponentsInChildren<Collider>();
        foreach (Collider clr in colliders)
            clr.enabled = false;

        if (attractor != null)
        {
            attractor.enabled = false;
            attractor.gameObject.SetActive(false);
        }

        transform.DOKill();

        rotator.DOKill();
        rotator.DOLocalRotate(Vector3.zero, 0.5f);

        ring.DOKill();
        ring.DOLocalRotate(Vector3.zero, 1f);

        transform.DOBlendableMoveBy(new Vector3(0, 0, -2.5f), 1f, false);
        transform.DOBlendableMoveBy(new Vector3(0, 5, -5), 0.5f, false).SetDelay(1f);

        // Shifts the rotator opposite the hole center's local position, plus 0.25 on z, over the
        // same second as the slide.
        rotator.DOBlendableMoveBy(-holeCenter.localPosition - Vector3.back * 0.25f, 1f, false);

        Destroy(gameObject, 2);
    }

    /// <summary>
    /// Tips forward 5 degrees and sinks to y -0.5, taking 0.5 s when isOnRing and 1.5 s otherwise.
    /// </summary>
    public void MoveDown(bool isOnRing)
    {
        if (isOnRing)
        {
            transform.DOBlendableRotateBy(Vector3.right * 5f, 0.5f, RotateMode.Fast);
            transform.DOMoveY(-0.5f, 0.5f).SetEase(Ease.InSine);
        }
        else
        {
            transform.DOBlendableRotateBy(Vector3.right * 5f, 1.5f, RotateMode.Fast);
            transform.DOMoveY(-0.5f, 1.5f).SetEase(Ease.InSine);
        }
    }

    public virtual void Explode()
    {
        // Kills only tweens on this transform, so rotator and ring loops keep running while it
        // drops to y -12 and is destroyed after 1 s.
        transform.DOKill();
        transform.DOBlendableRotateBy(Vector3.right * 45f, 0.5f, RotateMode.Fast);
        transform.DOMoveY(-12f, 0.5f).SetEase(Ease.InSine);
        Destroy(gameObject, 1f);
    }
}
