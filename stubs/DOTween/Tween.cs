// Stand-in for the DOTween library: Tween, TweenCallback and Ease.
namespace DG.Tweening
{
    /// <summary>
    /// A callback with no arguments.
    /// </summary>
    public delegate void TweenCallback();

    /// <summary>
    /// How a tween's progress is shaped over time (the default is OutQuad, as in DOTween).
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        OutQuad,
    }

    /// <summary>
    /// A value changing over a duration on the player loop's clock; at the end it takes the end
    /// value exactly and calls onComplete.
    /// </summary>
    public abstract class Tween
    {
        /// <summary>
        /// Called once when the tween ends.
        /// </summary>
        public TweenCallback onComplete;

        internal UnityEngine.Object target;
        internal float duration;
        internal Ease ease = Ease.OutQuad;
        internal bool paused;
        internal bool finished;
        private double elapsed;
        private bool begun;

        /// <summary>
        /// Whether it is still running (not paused, not finished).
        /// </summary>
        public bool IsPlaying() => !paused && !finished;

        /// <summary>
        /// Stops it where it is.
        /// </summary>
        public void Pause() => paused = true;

        /// <summary>
        /// Takes the start value from the target (on its first update).
        /// </summary>
        internal abstract void Begin();

        /// <summary>
        /// Sets the target to the value at that eased progress, 0 to 1.
        /// </summary>
        internal abstract void Apply(float progress);

        /// <summary>
        /// Advances by dt; true when the tween has ended.
        /// </summary>
        internal bool Advance(float dt)
        {
            if (!begun)
            {
                begun = true;
                Begin();
            }
            elapsed += dt;
            bool ended = elapsed >= duration - 1e-5;
            float t = ended ? 1f : (float)(elapsed / duration);
            Apply(ease == Ease.Linear ? t : t * (2f - t));
            return ended;
        }
    }
}
