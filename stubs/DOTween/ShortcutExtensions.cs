// Stand-in for DOTween's shortcut extensions (DG.Tweening, with its UI module): tweens of
// Transform, RectTransform, Image and CanvasGroup values, each with the component as target.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Each shortcut makes a Tweener whose target is the component it was called on, which is what
    /// DOTween.Kill and Complete match. Float and vector shortcuts go through DOTween.Make, while
    /// colour blending and rotation build their own startup and apply steps; in every case the
    /// start value is read only when the tween starts.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return V3(target, () => target.position, v => target.position = Snap(v, snapping), endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return V3(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return F(target, () => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                p.x = snapping ? (float)Math.Round(x) : x;
                target.localPosition = p;
            }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return F(target, () => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                p.y = snapping ? (float)Math.Round(y) : y;
                target.localPosition = p;
            }, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return V3(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScaleZ(this Transform target, float endValue, float duration)
        {
            return F(target, () => target.localScale.z, z =>
            {
                Vector3 s = target.localScale;
                s.z = z;
                target.localScale = s;
            }, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, false, endValue, duration, mode);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, true, endValue, duration, mode);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(target, () => target.anchoredPosition,
                v => target.anchoredPosition = snapping ? new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y)) : v,
                endValue, duration, (a, b) => a + b, (a, b, k) => a + (b - a) * k);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return F(target, () => target.color.a, a =>
            {
                Color c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return F(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        // Adds its change to the colour step by step, so it blends with other colour tweens.
        public static Tweener DOBlendableColor(this Image target, Color endValue, float duration)
        {
            Color change = default(Color), applied = default(Color);
            Tweener tw = new Tweener(target, duration);
            tw.startup = () => change = tw.isRelative ? endValue : endValue - target.color;
            tw.apply = k =>
            {
                Color now = change * k;
                target.color = target.color + (now - applied);
                applied = now;
            };
            return tw;
        }

        static Tweener V3(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            return DOTween.Make(target, get, set, end, duration, (a, b) => a + b, (a, b, k) => a + (b - a) * k);
        }

        static Tweener F(object target, Func<float> get, Action<float> set, float end, float duration)
        {
            return DOTween.Make(target, get, set, end, duration, (a, b) => a + b, (a, b, k) => a + (b - a) * k);
        }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }

        // Fast turns each axis the short way to the end angles, FastBeyond360 turns the full
        // difference of the angles, LocalAxisAdd turns by the given angles about the local axes.
        static Tweener Rotate(Transform target, bool local, Vector3 end, float duration, RotateMode mode)
        {
            Quaternion q0 = Quaternion.identity;
            Vector3 e0 = Vector3.zero, change = Vector3.zero;
            Tweener tw = new Tweener(target, duration);
            tw.startup = () =>
            {
                q0 = local ? target.localRotation : target.rotation;
                e0 = q0.eulerAngles;
                change = mode == RotateMode.LocalAxisAdd || tw.isRelative ? end : end - e0;
                if (mode == RotateMode.Fast && !tw.isRelative) change = new Vector3(Short(change.x), Short(change.y), Short(change.z));
            };
            tw.apply = k =>
            {
                Quaternion q = mode == RotateMode.LocalAxisAdd ? q0 * Quaternion.Euler(change * k) : Quaternion.Euler(e0 + change * k);
                if (local) target.localRotation = q;
                else target.rotation = q;
            };
            return tw;
        }

        static float Short(float angle)
        {
            angle %= 360f;
            if (angle > 180f) angle -= 360f;
            else if (angle < -180f) angle += 360f;
            return angle;
        }
    }
}
