/// <summary>
/// Quality of a hit; Score adds 25 points per step above GOOD's 50.
/// </summary>
public enum InputGrade
{
    GOOD,
    GREAT,
    EXCELLENT
}
