// Stand-in for Unity's UnityEngine.Handheld (engine not available here): the device vibration is printed.
namespace UnityEngine
{
    public static class Handheld
    {
        public static void Vibrate() => Engine.Print("[device] Vibrate");
    }
}
