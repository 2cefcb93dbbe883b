/// <summary>
/// Kinds of object passed to Score.Hit and Score.Miss.
/// </summary>
public enum ObjectType
{
    NONE,
    DRUNK,
    TRASH,
    TABLE,
    SOFA,
    LIQUID
}
