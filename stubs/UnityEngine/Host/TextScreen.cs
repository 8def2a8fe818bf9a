// Stand-in for the Unity engine: the renderer, drawn as text for the host.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    /// <summary>
    /// Draws what the player would see: every visible UI object under the object tagged UIRoot,
    /// then the IMGUI windows of the last OnGUI pass.
    /// </summary>
    internal static class TextScreen
    {
        internal static string Draw()
        {
            List<string> lines = new List<string>();
            GameObject root = GameObject.FindGameObjectWithTag("UIRoot");
            if (root)
            {
                foreach (Transform layer in root.transform.children)
                {
                    DrawNode(layer, "", lines, true);
                }
            }
            lines.AddRange(GUILayout.LastPass);
            return string.Join("\n", lines);
        }

        private static void DrawNode(Transform t, string parentPath, List<string> lines, bool isLayer)
        {
            GameObject go = t.gameObject;
            if (!go.activeSelf || go.destroyed)
            {
                return;
            }
            CanvasGroup group = go.GetComponent<CanvasGroup>();
            if (group && group.alpha <= 0f)
            {
                return;
            }
            string path = isLayer ? "" : (parentPath.Length == 0 ? go.name : parentPath + "/" + go.name);
            string line = Describe(go, path.Length == 0 ? go.name : path);
            if (line != null)
            {
                lines.Add(line);
            }
            foreach (Transform child in t.children)
            {
                DrawNode(child, path, lines, false);
            }
        }

        /// <summary>
        /// The object's line, or null when it has no Button, Text or Image or cannot be seen.
        /// </summary>
        private static string Describe(GameObject go, string path)
        {
            Button button = go.GetComponent<Button>();
            Image image = go.GetComponent<Image>();
            Text text = go.GetComponent<Text>();
            if (!button && !image && !text)
            {
                return null;
            }
            bool seen = button || (image && image.color.a > 0f) || (text && text.color.a > 0f);
            if (!seen)
            {
                return null;
            }
            StringBuilder sb = new StringBuilder(path);
            if (button)
            {
                sb.Append(button.IsInteractable() ? " [button]" : " [button off]");
            }
            if (image)
            {
                if (image.sprite)
                {
                    sb.Append(" sprite=").Append(image.sprite.name);
                }
                AppendColor(sb, image.color);
            }
            if (text)
            {
                AppendColor(sb, text.color);
                if (!string.IsNullOrEmpty(text.text))
                {
                    sb.Append(" text=\"").Append(text.text.Replace("\n", "\\n")).Append('"');
                }
            }
            if (image && image.fillAmount != 1f)
            {
                sb.Append(" fill=").Append(Num(image.fillAmount, 2));
            }
            Transform t = go.transform;
            Vector3 p = t.localPosition;
            if (p != Vector3.zero)
            {
                sb.Append(" pos=(").Append(Num(p.x, 1)).Append(',').Append(Num(p.y, 1));
                sb.Append(Num(p.z, 1) == "0" ? ")" : "," + Num(p.z, 1) + ")");
            }
            Vector3 r = t.localEulerAngles;
            if (r != Vector3.zero)
            {
                sb.Append(" rot=").Append(r.x == 0f && r.y == 0f ? Num(r.z, 1) : "(" + Num(r.x, 1) + "," + Num(r.y, 1) + "," + Num(r.z, 1) + ")");
            }
            Vector3 s = t.localScale;
            if (s != Vector3.one)
            {
                sb.Append(" scale=(").Append(Num(s.x, 2)).Append(',').Append(Num(s.y, 2));
                sb.Append(s.z == 1f ? ")" : "," + Num(s.z, 2) + ")");
            }
            return sb.ToString();
        }

        private static void AppendColor(StringBuilder sb, Color c)
        {
            if (c != Color.white)
            {
                sb.Append(" color=(").Append(Num(c.r, 2)).Append(',').Append(Num(c.g, 2)).Append(',')
                  .Append(Num(c.b, 2)).Append(',').Append(Num(c.a, 2)).Append(')');
            }
        }

        private static string Num(float v, int decimals)
        {
            double rounded = System.Math.Round(v, decimals);
            return (rounded == 0 ? 0 : rounded).ToString(CultureInfo.InvariantCulture);
        }
    }
}
