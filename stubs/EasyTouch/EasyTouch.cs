// Stand-in for the EasyTouch plugin's EasyTouch and BaseFinger (not available here): only the types
// and enum members the project names; no gesture detection.
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
    public enum GestureType
    {
        None
    }

    public enum SwipeDirection
    {
        None
    }
}

public class BaseFinger
{
}
