/// <summary>
/// Facing applied when a walk stops: none keeps the current facing, inverse flips it.
/// </summary>
public enum WalkDirection
{
    none,
    left,
    right,
    inverse
}
