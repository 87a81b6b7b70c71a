using UnityEngine;

/// <summary>
/// The player's ship screen; shown by the launch menu.
/// </summary>
public class NGUIScreen_Player : NGUIScreen_Base
{
}
