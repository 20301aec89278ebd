using UnityEngine;

/// <summary>
/// A draggable piece: whether it is placed, whether it is moving back, and the position it started
/// at, where StaticParams.MoveBack returns it.
/// </summary>
public class DragGame_Child : MonoBehaviour
{
    public bool placed = false;
    public bool busyBack = false;
    public Vector2 defaultPosition;

    void Awake()
    {
        defaultPosition = transform.position;
    }
}
