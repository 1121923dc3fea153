/// <summary>
/// Holds numeric drop type constants, with 1 for an award ball.
/// </summary>
public static class DropType
{
    public const int AWARD_BALL = 1;
}
