using UnityEngine;

/// <summary>
/// Holds prefab references only; it has no behaviour.
/// </summary>
public class OptimizedScene : MonoBehaviour {
	public GameObject[] spawnablePrefabs;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
