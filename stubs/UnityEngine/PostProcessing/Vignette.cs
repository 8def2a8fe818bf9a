// Stand-in for Unity's post-processing package: the vignette effect and its settings types.
using System;

namespace UnityEngine.Rendering.PostProcessing
{
    /// <summary>
    /// Base of an effect's settings.
    /// </summary>
    public class PostProcessEffectSettings : ScriptableObject
    {
    }

    /// <summary>
    /// A float setting.
    /// </summary>
    [Serializable]
    public sealed class FloatParameter
    {
        public float value;
    }

    /// <summary>
    /// Darkens the screen's edges by intensity.
    /// </summary>
    public sealed class Vignette : PostProcessEffectSettings
    {
        public FloatParameter intensity = new FloatParameter();
    }
}
