/// <summary>
/// Kind of fun element; the member's name is the Animator state the train plays when it is
/// picked up.
/// </summary>
public enum FunElementType
{
    Dudka
}
