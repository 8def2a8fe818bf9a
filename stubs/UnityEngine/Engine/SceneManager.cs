// Stand-in for the Unity engine: scenes, of which the stand-in has one.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// A scene, by name.
    /// </summary>
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>
    /// The scene events.
    /// </summary>
    public static class SceneManager
    {
        /// <summary>
        /// Raised when a scene is unloaded.
        /// </summary>
        public static event UnityAction<Scene> sceneUnloaded;

        public static Scene GetActiveScene() => new Scene { name = "Main" };

        /// <summary>
        /// The host's way to end the scene: raises sceneUnloaded with the current scene.
        /// </summary>
        public static void UnloadScene() => sceneUnloaded?.Invoke(GetActiveScene());
    }
}
