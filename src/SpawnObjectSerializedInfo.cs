/*
 * An empty serializable class that spawned objects hold as their primitive data.
 */
using System;

[Serializable]
public class SpawnObjectSerializedInfo
{
}
