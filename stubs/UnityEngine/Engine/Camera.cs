// Stand-in for the Unity engine: Camera, an orthographic view of the scene.
namespace UnityEngine
{
    /// <summary>
    /// An orthographic camera centred on its world position.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        /// <summary>
        /// Half the view's height in world units.
        /// </summary>
        [SerializeField]
        private float m_OrthographicSize = 5f;

        /// <summary>
        /// Width over height of the view (the screen's 16:9).
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>
        /// The first active, enabled camera on an object tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in PlayerLoop.SceneObjects)
                {
                    Camera cam = go.tag == "MainCamera" ? go.GetComponent<Camera>() : null;
                    if (cam && cam.isActiveAndEnabled)
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The point in viewport space: x and y from 0 to 1 across the view, z the distance in
        /// front of the camera.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            return new Vector3(d.x / (2f * m_OrthographicSize * aspect) + 0.5f, d.y / (2f * m_OrthographicSize) + 0.5f, d.z);
        }
    }
}
