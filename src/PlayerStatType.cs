/// <summary>
/// Player stat type
/// </summary>
public enum PlayerStatType
{
    /// <summary>
    /// Undefined is zero, the default value for an unset field of this type.
    /// </summary>
    Undefined,
    CoinsCollected,
    Score,
    RegionsCleared,
    Collisions,
    SunsetsReached,
    RoundsPlayed,
    Regions_NoCollisions,
    SpeedBoosts_Collected,
    JumpPowerupsUsed,
    SecondsPlayed,
    CoinsCollected_Region,
    CoinsCollected_InAir,
    SpeedBoostsCollected_Region,
    SpeedBoostsCollected_InAir,
    WarpsUsed,
    DistanceTraveled,
    DistanceTraveled_InAir,
    Regions_NoTris,
    Score_Region,
    Score_NoAttachments,
    MultiplierReached,
    ShieldsUsed,
    CloudsTouched,
    BarrelRolls,
    DoubleJumps,
    RegionsCleared_TurnRight,
    RegionsCleared_TurnLeft,
    RegionsCleared_Apocalypse,
	BarrelRolls_Region,
    /// <summary>
    /// Member values are implicit and sequential, so inserting a member before this one shifts
    /// every later value.
    /// </summary>
    UserPortalsUsed,
}
