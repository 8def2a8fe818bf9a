// Stand-in for Unity's post-processing package: PostProcessProfile.
using System.Collections.Generic;

namespace UnityEngine.Rendering.PostProcessing
{
    /// <summary>
    /// A set of effect settings, at most one of each type.
    /// </summary>
    public sealed class PostProcessProfile : ScriptableObject
    {
        private readonly List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();

        /// <summary>
        /// Adds settings of type T and returns them.
        /// </summary>
        public T AddSettings<T>() where T : PostProcessEffectSettings
        {
            T added = CreateInstance<T>();
            settings.Add(added);
            return added;
        }

        /// <summary>
        /// The settings of type T, when the profile has them.
        /// </summary>
        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            outSetting = (T)settings.Find(s => s is T);
            return outSetting != null;
        }
    }
}
