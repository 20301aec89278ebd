/// <summary>
/// Kind of character: main characters (the default) walk in the train at normal animation speed,
/// other characters get a random animation speed.
/// </summary>
public enum PlayerType
{
    main,
    other
}
