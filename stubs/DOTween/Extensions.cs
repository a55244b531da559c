// Stand-in for DOTween's settings and shortcut extensions (DG.Tweening), written from the game's calls.
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// loops: -1 for endless.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// Both update types run in the normal update here.
        public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween
        {
            return t;
        }

        /// The target jumps to the given value now and tweens back to where it was.
        public static T From<T>(this T t) where T : Tweener
        {
            t.DoFrom();
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.KillTarget(target, complete);
        }

        public static int DOKill(this Material target, bool complete = false)
        {
            return DOTween.KillTarget(target, complete);
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return DOScale(t, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return Whole(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        }

        public static Tweener DOScaleX(this Transform t, float endValue, float duration)
        {
            return Part(t, () => t.localScale, v => t.localScale = v, 0, endValue, duration);
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration)
        {
            return Part(t, () => t.position, v => t.position = v, 0, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
        {
            return Part(t, () => t.position, v => t.position = v, 1, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return Whole(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
        {
            return Part(t, () => t.localPosition, v => t.localPosition = v, 0, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
        {
            return Part(t, () => t.localPosition, v => t.localPosition = v, 1, endValue, duration);
        }

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
        {
            Tweener tw = Whole(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration);
            tw.shortest = true;
            return tw;
        }

        /// LocalAxisAdd turns by endValue about the local axes, from the rotation at the start.
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.LocalAxisAdd)
            {
                Quaternion from = Quaternion.identity;
                return new Tweener(t, () => { from = t.localRotation; return new float[3]; },
                    v => t.localRotation = from * Quaternion.Euler(V(v)), A(endValue), duration);
            }
            Tweener tw = Whole(t, () => t.localEulerAngles, v => t.localEulerAngles = v, endValue, duration);
            tw.shortest = true;
            return tw;
        }

        /// Additive: moves by its own per-frame change, so several can run together.
        public static Tweener DOBlendableMoveBy(this Transform t, Vector3 byValue, float duration, bool snapping = false)
        {
            // snapping is ignored here, whereas DOTween rounds the moved values to whole numbers
            // when it is true.
            return Blend(t, byValue, duration, d => t.position = t.position + d);
        }

        /// Additive: turns (world axes) by its own per-frame change.
        public static Tweener DOBlendableRotateBy(this Transform t, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Blend(t, byValue, duration, d => t.rotation = Quaternion.Euler(d) * t.rotation);
        }

        public static Tweener DOColor(this Material m, Color endValue, float duration)
        {
            return new Tweener(m, () => A(m.color), v => m.color = C(v), A(endValue), duration);
        }

        public static Tweener DOColor(this Image image, Color endValue, float duration)
        {
            return new Tweener(image, () => A(image.color), v => image.color = C(v), A(endValue), duration);
        }

        public static Tweener DOFillAmount(this Image image, float endValue, float duration)
        {
            return new Tweener(image, () => new[] { image.fillAmount }, v => image.fillAmount = v[0], new[] { endValue }, duration);
        }

        public static Tweener DOFade(this CanvasGroup group, float endValue, float duration)
        {
            return new Tweener(group, () => new[] { group.alpha }, v => group.alpha = v[0], new[] { endValue }, duration);
        }

        public static Tweener DOFade(this TextMeshPro text, float endValue, float duration)
        {
            return new Tweener(text, () => new[] { text.color.a }, v =>
            {
                Color c = text.color;
                text.color = new Color(c.r, c.g, c.b, v[0]);
            }, new[] { endValue }, duration);
        }

        /// Random offsets of the camera's position that shrink to nothing by the end (additive).
        public static Tweener DOShakePosition(this Camera camera, float duration, float strength, int vibrato, float randomness, bool snapping)
        {
            // vibrato, randomness and snapping are ignored in this stub, which picks a fresh
            // random offset every frame; DOTween uses them to set how much the shake vibrates, how
            // random its direction is and whether values are rounded.
            Transform t = camera.transform;
            Vector3 last = Vector3.zero;
            return new Tweener(camera, () => new float[1], v =>
            {
                Vector2 r = UnityEngine.Random.insideUnitCircle * (strength * (1 - v[0]));
                Vector3 offset = new Vector3(r.x, r.y, 0);
                t.position = t.position + (offset - last);
                last = offset;
            }, new[] { 1f }, duration);
        }

        private static Tweener Whole(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            return new Tweener(t, () => A(get()), v => set(V(v)), A(end), duration);
        }

        private static Tweener Part(Transform t, Func<Vector3> get, Action<Vector3> set, int axis, float end, float duration)
        {
            return new Tweener(t, () => new[] { A(get())[axis] }, v =>
            {
                float[] a = A(get());
                a[axis] = v[0];
                set(V(a));
            }, new[] { end }, duration);
        }

        private static Tweener Blend(Transform t, Vector3 by, float duration, Action<Vector3> applyChange)
        {
            float[] done = new float[3];
            return new Tweener(t, () => (float[])done.Clone(), v =>
            {
                applyChange(new Vector3(v[0] - done[0], v[1] - done[1], v[2] - done[2]));
                done = v;
            }, A(by), duration);
        }

        private static float[] A(Vector3 v)
        {
            return new[] { v.x, v.y, v.z };
        }

        private static Vector3 V(float[] a)
        {
            return new Vector3(a[0], a[1], a[2]);
        }

        private static float[] A(Color c)
        {
            return new[] { c.r, c.g, c.b, c.a };
        }

        private static Color C(float[] a)
        {
            return new Color(a[0], a[1], a[2], a[3]);
        }
    }
}
