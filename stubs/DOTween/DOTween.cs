// Stand-in for the DOTween library (DG.Tweening): a small tween runner with the shortcuts the
// scripts call. A hidden runner object, kept across scene loads, moves the values over game time on
// the engine's frames; a tween whose target is destroyed stops.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        OutQuad,
        Linear,
        InExpo
    }

    public delegate void TweenCallback();

    public class Tween
    {
        internal Component target;
        internal float duration;
        internal float elapsed;
        internal Action<float> apply;
        internal Ease ease;
        internal int loops = 1;
        internal TweenCallback onComplete;
        internal bool killed;

        internal float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InExpo:
                    return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
                default:
                    return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        /// <summary>
        /// -1 restarts it forever.
        /// </summary>
        public static T SetLoops<T>(this T tween, int loops) where T : Tween
        {
            tween.loops = loops;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = target.localScale;
            return TweenRunner.Add(target, duration, t => target.localScale = Vector3.Lerp(from, Vector3.one * endValue, t));
        }

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.position;
            return TweenRunner.Add(target, duration, t => target.position = Vector3.Lerp(from, endValue, t));
        }

        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Quaternion from = target.localRotation;
            Quaternion to = Quaternion.Euler(endValue);
            return TweenRunner.Add(target, duration, t => target.localRotation = Quaternion.Slerp(from, to, t));
        }

        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            float from = target.color.a;
            return TweenRunner.Add(target, duration, t =>
            {
                Color c = target.color;
                target.color = new Color(c.r, c.g, c.b, from + (endValue - from) * t);
            });
        }

        public static void DOKill(this Component target) => TweenRunner.tweens.RemoveAll(t => t.killed = ReferenceEquals(t.target, target));
    }

    internal class TweenRunner : MonoBehaviour
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static TweenRunner runner;

        internal static Tween Add(Component target, float duration, Action<float> apply)
        {
            if (runner == null)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            var tween = new Tween { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.killed)
                    continue;
                if (tween.target == null)
                {
                    tweens.Remove(tween);
                    continue;
                }
                tween.elapsed += Time.deltaTime;
                bool done = tween.elapsed >= tween.duration;
                if (done && tween.loops == -1)
                {
                    tween.elapsed -= tween.duration;
                    done = false;
                }
                tween.apply(tween.Eased(done ? 1 : tween.elapsed / tween.duration));
                if (done)
                {
                    tweens.Remove(tween);
                    tween.onComplete?.Invoke();
                }
            }
        }
    }
}
