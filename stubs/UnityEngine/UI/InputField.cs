// Stand-in for the Unity engine: UnityEngine.UI.InputField (the game only looks it up).
namespace UnityEngine.UI
{
    /// <summary>
    /// A UI control: a text entry.
    /// </summary>
    public class InputField : Selectable
    {
    }
}
