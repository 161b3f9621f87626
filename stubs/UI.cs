// Stand-in for the Unity engine's UI components, with only the members that the scripts call.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public float fillAmount = 1f;
    }

    public class Text : Component
    {
        public string text = "";
    }
}
