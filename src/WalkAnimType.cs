/// <summary>
/// Walking animation; the member's name is the Animator bool set while the character walks.
/// </summary>
public enum WalkAnimType
{
    walk
}
