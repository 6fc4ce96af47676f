// Stand-in for the DOTween tweening package (DG.Tweening): the two tweens the game calls, moved
// linearly in scaled time by the engine stand-in's frame loop.
using System;
using System.Collections;
using UnityEngine;

namespace DG.Tweening
{
    public enum LogBehaviour { Default }

    public static class DOTween
    {
        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) { }
    }

    public class Tween
    {
        readonly float duration;
        readonly Action<float> apply;
        float elapsed;
        bool complete;

        internal Tween(float duration, Action<float> apply)
        {
            this.duration = duration;
            this.apply = apply;
            Engine.tickers.Add(Tick);
        }

        bool Tick()
        {
            elapsed += Time.deltaTime;
            float t = duration > 0 ? MathF.Min(1f, elapsed / duration) : 1f;
            apply(t);
            complete = t >= 1f;
            return !complete;
        }

        public IEnumerator WaitForCompletion()
        {
            while (!complete) yield return null;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Swings the scale about its start, dying away to end where it began.</summary>
        public static Tween DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            Vector3 start = target.localScale;
            return new Tween(duration, t => target.localScale = start + punch * (MathF.Sin(t * vibrato * MathF.PI) * (1 - t)));
        }

        public static Tween DOMoveY(this Transform target, float endValue, float duration, bool snapping)
        {
            float startY = target.position.y;
            return new Tween(duration, t => target.position.y = startY + (endValue - startY) * t);
        }
    }
}
