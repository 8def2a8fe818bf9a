// Stand-in for the DOTween library: the DO... shortcuts on UI elements and transforms, and SetEase.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Starts tweens on UI elements and transforms.
    /// </summary>
    public static class ShortcutExtensions
    {
        /// <summary>
        /// Fades the colour's alpha to endValue.
        /// </summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Start(target, duration, () =>
            {
                float from = target.color.a;
                return p =>
                {
                    Color c = target.color;
                    c.a = from + (endValue - from) * p;
                    target.color = c;
                };
            });
        }

        /// <summary>
        /// Types endValue out character by character over the duration.
        /// </summary>
        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            string text = endValue ?? "";
            return Start(target, duration, () => p => target.text = text.Substring(0, (int)(text.Length * p)));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Start(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return p => target.localScale = from + (endValue - from) * p;
            });
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Start(target, duration, () =>
            {
                Vector3 from = target.position;
                return p => target.position = from + (endValue - from) * p;
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Start(target, duration, () =>
            {
                Vector3 from = target.localPosition;
                return p => target.localPosition = from + (endValue - from) * p;
            });
        }

        /// <summary>
        /// Turns the local euler angles to endValue by the shortest way.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return Start(target, duration, () =>
            {
                Vector3 from = target.localEulerAngles;
                Vector3 change = new Vector3(Shortest(from.x, endValue.x), Shortest(from.y, endValue.y), Shortest(from.z, endValue.z));
                return p => target.localEulerAngles = from + change * p;
            });
        }

        private static float Shortest(float from, float to) => ((to - from) % 360f + 540f) % 360f - 180f;

        /// <summary>
        /// Sets how the tween's progress is shaped.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease == Ease.Unset ? Ease.OutQuad : ease;
            return t;
        }

        private static Tweener Start(Object target, float duration, System.Func<System.Action<float>> begin)
            => TweenRunner.Add(new Tweener(target, duration, begin));
    }
}
