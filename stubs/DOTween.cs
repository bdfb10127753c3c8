// Stand-in for DOTween (DG.Tweening): the tweens the scripts start, run each frame on scaled time
// from their start value to the end value through the ease; Yoyo loops go back again.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum LoopType { Restart, Yoyo }

    public enum Ease { OutQuad, InOutSine }

    public class TweenParams
    {
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;

        public TweenParams SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public TweenParams SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }
    }

    public class Tween
    {
        static readonly List<Tween> running = new List<Tween>();

        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Action<float> apply;
        TweenParams settings = new TweenParams();
        float elapsed;

        internal Tween(UnityEngine.Object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            running.Add(this);
        }

        public Tween SetAs(TweenParams tweenParams)
        {
            settings = tweenParams;
            return this;
        }

        internal static void UpdateAll(float deltaTime)
        {
            foreach (var tween in running.ToArray())
                if (!tween.Step(deltaTime)) running.Remove(tween);
        }

        internal static void KillAll() => running.Clear();

        /// <summary>False once finished, or when its target is gone.</summary>
        bool Step(float deltaTime)
        {
            if (target == null) return false;
            int loops = Math.Max(1, settings.loops);
            elapsed += deltaTime;
            bool done = elapsed >= duration * loops;
            float time = done ? duration * loops : elapsed;
            int loop = duration > 0 ? Math.Min((int)(time / duration), loops - 1) : loops - 1;
            float progress = duration > 0 ? (time - loop * duration) / duration : 1f;
            if (settings.loopType == LoopType.Yoyo && loop % 2 == 1) progress = 1f - progress;
            apply(settings.ease == Ease.InOutSine ? (1f - MathF.Cos(MathF.PI * progress)) / 2f : 1f - (1f - progress) * (1f - progress));
            return !done;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOFade(this Graphic target, float endValue, float duration)
        {
            float start = target.color.a;
            return new Tween(target, duration, p =>
            {
                Color c = target.color;
                c.a = start + (endValue - start) * p;
                target.color = c;
            });
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            return new Tween(target, duration, p => target.localScale = start + (endValue - start) * p);
        }

        /// <summary>Turns the camera by random angles within a strength that decays to nothing,
        /// ending at its start rotation.</summary>
        public static Tween DOShakeRotation(this Camera target, float duration, float strength, int vibrato, float randomness)
        {
            Quaternion start = target.transform.localRotation;
            return new Tween(target, duration, p =>
            {
                float s = strength * (1f - p);
                target.transform.localRotation = start * Quaternion.Euler(UnityEngine.Random.Range(-s, s), UnityEngine.Random.Range(-s, s), UnityEngine.Random.Range(-s, s));
            });
        }
    }
}
