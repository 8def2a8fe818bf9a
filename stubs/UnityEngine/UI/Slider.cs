// Stand-in for the Unity engine: UnityEngine.UI.Slider (the game only looks it up).
namespace UnityEngine.UI
{
    /// <summary>
    /// A UI control: a value slider.
    /// </summary>
    public class Slider : Selectable
    {
    }
}
