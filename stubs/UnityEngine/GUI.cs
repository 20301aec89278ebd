// Stand-in for Unity's immediate-mode UnityEngine.GUI (engine not available here): there is no screen to
// draw on or click, so Button is never pressed.
namespace UnityEngine
{
    public static class GUI
    {
        public static Color color = Color.white;

        public static bool Button(Rect position, string text) => false;
    }
}
