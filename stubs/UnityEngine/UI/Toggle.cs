// Stand-in for the Unity engine: UnityEngine.UI.Toggle (the game only looks it up).
namespace UnityEngine.UI
{
    /// <summary>
    /// A UI control: an on/off switch.
    /// </summary>
    public class Toggle : Selectable
    {
    }
}
