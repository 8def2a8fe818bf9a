// Stand-in for the Unity engine: Material, named float and colour properties.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A material's named properties; "_Color" (white at first) is its main colour.
    /// </summary>
    public sealed class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color> { ["_Color"] = Color.white };

        public bool HasProperty(string name) => floats.ContainsKey(name) || colors.ContainsKey(name);

        public void SetFloat(string name, float value) => floats[name] = value;

        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;

        public void SetColor(string name, Color value) => colors[name] = value;

        public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.clear;

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }
    }
}
