// Stand-in for the Unity engine: the legacy Animation component.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Plays animation clips; a clip counts as playing until its length has passed on the clock.
    /// A prefab gives "clip" (the default clip) and "clips" as resource paths.
    /// </summary>
    public sealed class Animation : Behaviour
    {
        [SerializeField]
        private AnimationClip m_Clip;
        [SerializeField]
        private AnimationClip[] clips = new AnimationClip[0];
        [SerializeField]
        private bool m_PlayAutomatically = true;

        private double playingUntil = double.MinValue;

        /// <summary>
        /// The default clip.
        /// </summary>
        public AnimationClip clip
        {
            get => m_Clip;
            set => m_Clip = value;
        }

        /// <summary>
        /// Whether the default clip plays when the object first becomes active.
        /// </summary>
        public bool playAutomatically
        {
            get => m_PlayAutomatically;
            set => m_PlayAutomatically = value;
        }

        public bool isPlaying => isActiveAndEnabled && PlayerLoop.Clock < playingUntil - 1e-6;

        /// <summary>
        /// The number of clips held, the default clip included.
        /// </summary>
        public int GetClipCount() => Array.FindAll(clips, c => c && c != m_Clip).Length + (m_Clip ? 1 : 0);

        public bool Play() => PlayClip(m_Clip);

        /// <summary>
        /// Plays the clip of that name.
        /// </summary>
        public bool Play(string animation)
        {
            AnimationClip found = m_Clip && m_Clip.name == animation ? m_Clip : Array.Find(clips, c => c && c.name == animation);
            if (!found)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
            }
            return PlayClip(found);
        }

        private bool PlayClip(AnimationClip c)
        {
            if (!c || !isActiveAndEnabled)
            {
                return false;
            }
            playingUntil = PlayerLoop.Clock + c.length;
            return true;
        }

        internal override void OnWake()
        {
            if (m_PlayAutomatically)
            {
                PlayClip(m_Clip);
            }
        }
    }
}
