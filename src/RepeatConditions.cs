/// <summary>
/// How long something repeats: until destroyed, a count, a time, or player thresholds.
/// </summary>
public enum RepeatConditions
{
    UntilDestroy,
    Count,
    FixedTime,
    PlayerTimeToPass_LessThan,
    PlayerDistance_X_LessThan
}
