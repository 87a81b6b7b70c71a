using UnityEngine;

/// <summary>
/// Interface which is used with the UIHorizontalDragAdjustable script
/// </summary>
public interface IHorizontalDraggable
{
    /// <summary>
    /// Offset the UI object by the given vector
    /// </summary>
    /// <param name="offset"></param>
	void UpdateOffset(Vector3 offset);
}
