using UnityEngine;

/// <summary>
/// Each selection delivers a single WorldInfo through this one method.
/// </summary>
public interface WorldBrowserListener
{
    /// <summary>
    /// Called when world is selected from browse UI
    /// </summary>
    void NotifyWorldSelected(WorldInfo selectedWorld);
}
