/// <summary>
/// Direction the train is heading. The first member, right, is the default: each level starts
/// with the train walking right.
/// </summary>
public enum CurrentWalkStateDir
{
    right,
    up,
    left,
    down
}
