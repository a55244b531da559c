/*
 * Funnel variant of the ring. Its Start uses the boss's level rules: a side tilt only when the
 * level is a multiple of 3 and a ring spin only above level 9, with no attractor hiding or hole
 * tint. Its exit matches the base MoveOnNext but dips as it moves back, and it explodes by tipping
 * 90 degrees while dropping.
 */
using UnityEngine;
using DG.Tweening;

public class RingsFunnel : Rings
{
    public override void Start()
    {
        if (Main.level % 3 == 0)
        {
            if (Random.Range(0, 2) == 0)
                AddSideRotation();
            else
                AddSideZRotation();
        }

        // Below level 10 the ring gets no spin, so only the optional tilt moves it.
        if (Main.level > 9)
            AddRingRotation();
    }

    public override void MoveOnNext()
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

        // Moves down 3 and back 3 over 1 s, then up 6 and back 6 over 0.5 s, netting +3 on y and
        // -9 on z.
        transform.DOBlendableMoveBy(new Vector3(0, -3f, -3f), 1f, false);
        transform.DOBlendableMoveBy(new Vector3(0, 6, -6), 0.5f, false).SetDelay(1f);

        // Same rotator shift as the base exit but with a 0.5 z offset instead of 0.25.
        rotator.DOBlendableMoveBy(-holeCenter.localPosition - Vector3.back * 0.5f, 1f, false);

        Destroy(gameObject, 2);
    }

    public override void Explode()
    {
        // As in the base Explode, only this transform's tweens are killed before it tips 90
        // degrees over 1 s and reaches y -5 in 0.5 s with an InBack ease.
        transform.DOKill();
        transform.DOBlendableRotateBy(Vector3.right * 90f, 1f, RotateMode.Fast);
        transform.DOMoveY(-5f, 0.5f).SetEase(Ease.InBack);
        Destroy(gameObject, 1f);
    }
}
