// Stand-in for DOTween (DG.Tweening), which no registry serves: the shortcuts the scripts call make
// tweens that the frames advance in scaled time over their duration. Eases are kept but run linear.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad, OutBack }
    public enum RotateMode { Fast, FastBeyond360 }
    public delegate void TweenCallback();

    public class Tween
    {
        internal static readonly List<Tween> all = new List<Tween>();

        readonly UnityEngine.Object target;
        readonly float duration;
        // Start values are read on the first frame, once SetRelative is known, as DOTween does.
        readonly Func<bool, Action<float>> begin;
        Action<float> apply;
        float elapsed;
        int loops = 1;
        bool relative;
        Ease ease;
        TweenCallback onComplete;

        internal Tween(UnityEngine.Object target, float duration, Func<bool, Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            all.Add(this);
        }

        public Tween SetLoops(int loops)
        {
            this.loops = loops;
            return this;
        }

        public Tween SetRelative()
        {
            relative = true;
            return this;
        }

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        internal static void StepAll(float dt)
        {
            foreach (Tween t in all.ToList()) if (t.Step(dt)) all.Remove(t);
        }

        // true once finished; a tween dies with its target.
        bool Step(float dt)
        {
            if (target == null) return true;
            if (dt == 0) return false;
            apply ??= begin(relative);
            elapsed += dt;
            apply(duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1);
            if (elapsed < duration) return false;
            if (loops < 0 || --loops > 0)
            {
                elapsed -= duration;
                return false;
            }
            onComplete?.Invoke();
            return true;
        }
    }

    public static class ShortcutExtensions
    {
        // Angles are tweened as Euler angles, so a turn of 360 goes all the way round.
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => new Tween(target, duration, relative =>
            {
                // This stub never reads mode; in DOTween, RotateMode.Fast turns the shortest way
                // and never past 360 degrees, while here the Euler values are always interpolated
                // as given.
                Vector3 from = target.rotation.eulerAngles, to = relative ? from + endValue : endValue;
                return t => target.rotation = Quaternion.Euler(Vector3.Lerp(from, to, t));
            });

        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration)
            => new Tween(target, duration, relative =>
            {
                Vector3 from = target.localRotation.eulerAngles, to = relative ? from + endValue : endValue;
                return t => target.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, t));
            });

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
            => new Tween(target, duration, relative =>
            {
                Vector3 from = target.localScale, to = relative ? from + endValue : endValue;
                return t => target.localScale = Vector3.Lerp(from, to, t);
            });

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
            => new Tween(target, duration, relative =>
            {
                Vector3 from = target.localPosition, to = relative ? from + endValue : endValue;
                return t => target.localPosition = Vector3.Lerp(from, to, t);
            });

        public static Tween DOColor(this Image target, Color endValue, float duration)
            => new Tween(target, duration, relative =>
            {
                Color from = target.color;
                return t => target.color = Color.Lerp(from, endValue, t);
            });
    }
}
