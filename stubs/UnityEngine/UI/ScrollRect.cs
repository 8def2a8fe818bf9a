// Stand-in for the Unity engine: UnityEngine.UI.ScrollRect (the game only looks it up).
namespace UnityEngine.UI
{
    /// <summary>
    /// A scrolling area.
    /// </summary>
    public class ScrollRect : MonoBehaviour
    {
    }
}
