// Stand-in for DOTween's Transform shortcuts (DOTween library, not available here): DOMove moves a transform to a
// point over scaled time with DOTween's default ease (OutQuad); DOKill stops the target's tweens. Tweens are run by
// a component on a "[DOTween]" object kept across scene loads, like the library's own.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        internal Transform target;
        internal Vector3 from, to;
        internal float duration, elapsed;

        internal void Complete() { target.position = to; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            var tween = new Tweener { target = target, from = target.position, to = endValue, duration = duration };
            TweenRunner.Get().tweens.Add(tween);
            return tween;
        }

        public static int DOKill(this Component target)
        {
            List<Tweener> tweens = TweenRunner.Get().tweens;
            int killed = 0;
            for (int i = tweens.Count - 1; i >= 0; i--)
            {
                if (!ReferenceEquals(tweens[i].target, target)) continue;
                tweens.RemoveAt(i);
                killed++;
            }
            return killed;
        }
    }

    internal sealed class TweenRunner : Behaviour, IEngineTick
    {
        private static TweenRunner instance;
        internal readonly List<Tweener> tweens = new List<Tweener>();

        internal static TweenRunner Get()
        {
            if (instance == null)
            {
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenRunner>();
            }
            return instance;
        }

        void IEngineTick.EngineTick(float scaledDelta)
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                if (tween.target == null) { tweens.Remove(tween); continue; }
                tween.elapsed += scaledDelta;
                if (tween.elapsed >= tween.duration)
                {
                    tween.Complete();
                    tweens.Remove(tween);
                    continue;
                }
                float t = tween.elapsed / tween.duration;
                tween.target.position = Vector3.Lerp(tween.from, tween.to, t * (2f - t));
            }
        }
    }
}
