// Stand-in for the DOTween library: its update loop, run on the player loop's tween hook.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Advances every live tween once a frame by Time.deltaTime.
    /// </summary>
    internal static class TweenRunner
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        static TweenRunner()
        {
            PlayerLoop.Tweens += Update;
        }

        internal static Tweener Add(Tweener tween)
        {
            tweens.Add(tween);
            return tween;
        }

        /// <summary>
        /// Advances the tweens: those whose target is destroyed are dropped, those that end have
        /// their end value set and call onComplete.
        /// </summary>
        private static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                t.finished |= !t.target;
                if (t.paused || t.finished || !t.Advance(Time.deltaTime))
                {
                    continue;
                }
                t.finished = true;
                try
                {
                    t.onComplete?.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            tweens.RemoveAll(t => t.finished);
        }
    }
}
