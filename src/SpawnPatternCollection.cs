/*
 * An empty serializable class that declares no fields or methods.
 */
using System;

[Serializable]
public class SpawnPatternCollection
{
}
