// Stand-in for DOTween (DG.Tweening): DOTween.To, Transform.DOMove/DOMoveX/DOMoveY and Tweener
// callbacks and eases, advanced every frame by the frame loop on scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<T>();
    public delegate void DOSetter<T>(T value);
    public delegate void TweenCallback();

    /// <summary>
    /// Only Linear and OutQuad exist in this stub, with OutQuad as the default, while DOTween
    /// offers many more eases.
    /// </summary>
    public enum Ease { Linear, OutQuad }

    public class Tween
    {
        internal bool active = true;
        internal TweenCallback onKill;
    }

    public class Tweener : Tween
    {
        readonly float duration;
        readonly Action<float> apply;
        float elapsed;
        Ease ease = Ease.OutQuad;
        TweenCallback onUpdate, onComplete;
        internal Tweener(float duration, Action<float> apply) { this.duration = duration; this.apply = apply; DOTween.tweens.Add(this); }
        public Tweener OnUpdate(TweenCallback action) { onUpdate = action; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
        public Tweener OnKill(TweenCallback action) { onKill = action; return this; }
        public Tweener SetEase(Ease value) { ease = value; return this; }
        internal void Step(float deltaTime)
        {
            elapsed += deltaTime;
            float k = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
            apply(ease == Ease.Linear ? k : 1 - (1 - k) * (1 - k));
            onUpdate?.Invoke();
            if (k < 1 || !active) return;
            active = false;
            DOTween.tweens.Remove(this);
            onComplete?.Invoke();
            onKill?.Invoke();
        }
    }

    public static class DOTween
    {
        internal static List<Tweener> tweens = new List<Tweener>();
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            // The start value is read when the tween is made here, whereas DOTween reads it when
            // the tween first initializes.
            float start = getter();
            return new Tweener(duration, k => setter(start + (endValue - start) * k));
        }
        public static void KillAll() { tweens.Clear(); }
        internal static void Step(float deltaTime)
        {
            foreach (Tweener t in tweens.ToArray()) if (t.active) t.Step(deltaTime);
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Killing a missing or finished tween does nothing.</summary>
        public static void Kill(this Tween t)
        {
            // Kill takes no complete argument here, unlike DOTween's Kill(bool complete = false).
            if (t == null || !t.active) return;
            t.active = false;
            DOTween.tweens.Remove(t as Tweener);
            t.onKill?.Invoke();
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            return new Tweener(duration, k => target.position = Vector3.LerpUnclamped(start, endValue, k));
        }
        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            float start = target.position.x;
            return new Tweener(duration, k => target.position = new Vector3(start + (endValue - start) * k, target.position.y, target.position.z));
        }
        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            float start = target.position.y;
            return new Tweener(duration, k => target.position = new Vector3(target.position.x, start + (endValue - start) * k, target.position.z));
        }
    }
}
