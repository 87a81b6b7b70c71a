using UnityEngine;

/// <summary>
/// Icon picked delegate
/// </summary>
/// <param name="index">The index of the selected icon</param>
public delegate void IconPickedDelegate(int index);
