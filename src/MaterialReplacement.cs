using System;
using UnityEngine;

/// <summary>
/// A material and the material that replaces it
/// </summary>
[Serializable]
public struct MaterialReplacement
{
    /// <summary>
    /// Unity serializes both fields; either one is null when left unassigned.
    /// </summary>
    public Material original;
    public Material replacement;
}
