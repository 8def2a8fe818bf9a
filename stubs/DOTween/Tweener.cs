// Stand-in for the DOTween library: Tweener, a tween of one value of one target.
using System;

namespace DG.Tweening
{
    /// <summary>
    /// Tweens one value of a target from its value at the start to an end value.
    /// </summary>
    public class Tweener : Tween
    {
        private readonly Func<Action<float>> begin;
        private Action<float> apply;

        /// <summary>
        /// begin reads the start value and returns the setter for a progress from 0 to 1.
        /// </summary>
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
        }

        internal override void Begin()
        {
            apply = begin();
        }

        internal override void Apply(float progress)
        {
            apply(progress);
        }
    }
}
