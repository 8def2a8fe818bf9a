using UnityEngine;

namespace MyUtils
{
    /// <summary>
    /// Scene helpers.
    /// </summary>
    public static class GameUtils
    {
        /// <summary>
        /// Whether the point is inside the main camera's view.
        /// </summary>
        public static bool IsVisibleFrustumPlanes(Vector3 position)
        {
            Vector3 viewport = Camera.main.WorldToViewportPoint(position);
            return viewport.x >= 0 && viewport.x <= 1 && viewport.y >= 0 && viewport.y <= 1;
        }
    }
}
