/*
 * Boss variant of the ring. Start plays every hole opener, adds a side tilt only when the level is
 * a multiple of 3 and a ring spin only above level 9, and skips the base attractor hiding and hole
 * tint. Each hit advances BossBar by one, and Explode tips it 90 degrees while dropping it.
 */
using UnityEngine;
using DG.Tweening;

public class RingsBoss : Rings
{
    int hitCount = 0;
    bool exploded = false;

    public HoleOpener[] openers;

    public override void Start()
    {
        for (int iter = 0; iter < openers.Length; iter++)
            openers[iter].Animate();

        if (Main.level % 3 == 0)
        {
            if (Random.Range(0, 2) == 0)
                AddSideRotation();
            else
                AddSideZRotation();
        }

        if (Main.level > 9)
            AddRingRotation();
    }

    public override void Hit(Vector3 position)
    {
        BossBar.Instance.UpdateProgress(true);
        hitCount++;
    }

    public override void Explode()
    {
        exploded = true;
        transform.DOKill();
        transform.DOBlendableRotateBy(Vector3.right * 90f, 1f, RotateMode.Fast);

        transform.DOMoveY(-5f, 0.5f).SetEase(Ease.InBack);
        Destroy(gameObject, 1f);
    }
}
