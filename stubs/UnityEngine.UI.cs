// Stand-in for the Unity engine's UI components; the host adds them and calls a menu's OnClick as
// the real event system would.
namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float value;
    }

    public class Text : Component
    {
        public string text;
    }

    public class Button : Component
    {
    }
}
