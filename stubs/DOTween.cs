// Stand-in for DOTween: tweens over time with their eases and delays, sequences, and the shortcut
// extensions the game calls. A tween takes its start value when it starts (after its delay), moves
// over its duration by its ease, ends exactly on its end value and then calls OnComplete; a tween
// made in a frame is first moved at the next frame, so a duration of 0 lands there.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening {
    public delegate void TweenCallback();

    public enum Ease { Linear, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, OutBack }

    public class Tween {
        readonly Action begin;
        readonly Action<float> apply;
        internal readonly Object target;
        internal readonly int createdFrame = Engine.frameCount;
        internal float delay, duration;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool started, complete;

        internal Tween(Object target, float duration, Action begin, Action<float> apply) {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
        }

        internal float Length => delay + duration;

        /// <summary>Moves the tween to `time` seconds after it was launched; true once it has ended.</summary>
        internal virtual bool Goto(float time) {
            if (time < delay) return false;
            if (!started) { started = true; begin(); }
            float t = duration <= 0 ? 1 : Mathf.Clamp01((time - delay) / duration);
            apply(Eval(t));
            if (t < 1) return false;
            complete = true;
            onComplete?.Invoke();
            return true;
        }

        float Eval(float t) {
            const float back = 1.70158f;
            switch (ease) {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) / 2;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
                case Ease.OutBack: return 1 + (back + 1) * (t - 1) * (t - 1) * (t - 1) + back * (t - 1) * (t - 1);
                default: return t * (2 - t);
            }
        }
    }

    public class Tweener : Tween {
        internal Tweener(Object target, float duration, Action begin, Action<float> apply) : base(target, duration, begin, apply) { }
    }

    /// <summary>Append places a tween after the others, Join alongside the last appended one.</summary>
    public class Sequence : Tween {
        readonly List<(float at, Tween tween)> items = new List<(float at, Tween tween)>();
        float lastAt;

        internal Sequence() : base(null, 0, () => { }, t => { }) { }

        public Sequence Append(Tween tween) {
            lastAt = duration;
            return Join(tween);
        }

        public Sequence Join(Tween tween) {
            DOTween.playing.Remove(tween);
            items.Add((lastAt, tween));
            duration = Math.Max(duration, lastAt + tween.Length);
            return this;
        }

        public Sequence AppendInterval(float interval) {
            duration += interval;
            return this;
        }

        internal override bool Goto(float time) {
            foreach ((float at, Tween tween) in items) {
                if (!tween.complete && time >= at) tween.Goto(time - at);
            }
            return base.Goto(time);
        }
    }

    public static class DOTween {
        internal static readonly List<Tween> playing = new List<Tween>();

        public static Sequence Sequence() => Play(new Sequence());

        internal static T Play<T>(T tween) where T : Tween {
            playing.Add(tween);
            return tween;
        }

        /// <summary>Moves every playing tween on; a tween whose target is destroyed is killed.</summary>
        internal static void Step() {
            foreach (Tween tween in playing.ToArray()) {
                if (!(tween.target is null) && !tween.target) playing.Remove(tween);
                else if (tween.createdFrame < Engine.frameCount && tween.Goto((Engine.frameCount - tween.createdFrame) * Time.deltaTime)) playing.Remove(tween);
            }
        }
    }

    public static class ShortcutExtensions {
        static float Lerp(float from, float to, float k) => k == 1 ? to : from + (to - from) * k;

        static Vector3 Lerp(Vector3 from, Vector3 to, float k) => new Vector3(Lerp(from.x, to.x, k), Lerp(from.y, to.y, k), Lerp(from.z, to.z, k));

        static Tweener To(Object target, float duration, Func<float> getter, Action<float> setter, float endValue) {
            float from = 0;
            return DOTween.Play(new Tweener(target, duration, () => from = getter(), k => setter(Lerp(from, endValue, k))));
        }

        static Tweener To(Object target, float duration, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue) {
            Vector3 from = Vector3.zero;
            return DOTween.Play(new Tweener(target, duration, () => from = getter(), k => setter(Lerp(from, endValue, k))));
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration) => t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) => To(t, duration, () => t.localScale, v => t.localScale = v, endValue);

        public static Tweener DOScaleX(this Transform t, float endValue, float duration) => To(t, duration, () => t.localScale.x, x => t.localScale = new Vector3(x, t.localScale.y, t.localScale.z), endValue);

        public static Tweener DOScaleY(this Transform t, float endValue, float duration) => To(t, duration, () => t.localScale.y, y => t.localScale = new Vector3(t.localScale.x, y, t.localScale.z), endValue);

        /// <summary>
        /// The snapping argument is ignored here, unlike DOTween, which rounds the tweened values
        /// to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) => To(t, duration, () => t.position, v => t.position = v, endValue);

        public static Tweener DOMoveY(this Transform t, float endValue, float duration) => To(t, duration, () => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z), endValue);

        public static Tweener DOFade(this Image image, float endValue, float duration) => To(image, duration, () => image.color.a, a => image.color.a = a, endValue);

        public static Tweener DOFade(this AudioSource source, float endValue, float duration) => To(source, duration, () => source.volume, v => source.volume = v, endValue);

        public static Tweener DOValue(this Slider slider, float endValue, float duration) => To(slider, duration, () => slider.value, v => slider.value = v, endValue);

        public static T SetEase<T>(this T tween, Ease ease) where T : Tween {
            tween.ease = ease;
            return tween;
        }

        public static T SetDelay<T>(this T tween, float delay) where T : Tween {
            tween.delay = delay;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween {
            tween.onComplete = action;
            return tween;
        }
    }
}
