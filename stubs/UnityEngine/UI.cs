// Stand-ins for Unity's UI components: plain state, drawn by nothing.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Slider : Component
    {
        public float value;
    }

    public class Button : Component
    {
    }
}
