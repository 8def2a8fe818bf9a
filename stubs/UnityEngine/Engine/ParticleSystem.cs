// Stand-in for the Unity engine: ParticleSystem, an effect that plays for its duration.
namespace UnityEngine
{
    /// <summary>
    /// A particle effect: once played it runs for its duration (1 s unless set) and then stops,
    /// unless it loops. A prefab can set "duration" and "loop".
    /// </summary>
    public sealed class ParticleSystem : Component
    {
        [SerializeField]
        private float duration = 1f;
        [SerializeField]
        private bool loop;

        private bool playing;
        private double startedAt;

        /// <summary>
        /// The main settings, read and written through to the system.
        /// </summary>
        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public bool loop
            {
                get => system.loop;
                set => system.loop = value;
            }
        }

        public MainModule main => new MainModule(this);

        /// <summary>
        /// Started, not stopped, and looping or within its duration.
        /// </summary>
        public bool isPlaying => playing && (loop || PlayerLoop.Clock < startedAt + duration - 1e-6);

        public void Play()
        {
            playing = true;
            startedAt = PlayerLoop.Clock;
        }

        public void Stop() => playing = false;
    }
}
