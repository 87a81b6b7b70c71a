/*
 * An empty MonoBehaviour that can be added to objects but does nothing.
 */
using UnityEngine;

public class Powerup_RandomSpawner : MonoBehaviour
{
}
