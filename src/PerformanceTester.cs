/*
 * Offers an on-screen test panel: one button flips scene fog, and the other scatters 100 random
 * building prefabs over the ground plane.
 */
using UnityEngine;

public class PerformanceTester : MonoBehaviour {
	bool bUseFog;

	public GameObject[] buildingPrefabs; 

	// Use this for initialization
	void Start ()
	{
		bUseFog = RenderSettings.fog;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	void AddBuildings(int num)
	{
		int min = 0, max = 3000;
		for (int i = 0; i < num; i++)
		{
			GameObject prefab = buildingPrefabs[Random.Range(0, buildingPrefabs.Length)];
			// Positions are whole numbers from 0 to 2999 on x and z, because the integer
			// Random.Range excludes its max.
			Instantiate(prefab, new Vector3(Random.Range(min, max), 0, Random.Range(min,max)), prefab.transform.rotation);
		}
	}

	public void OnGUI()
	{
		int ybase = 500;
		if(GUI.Button (new Rect(10, ybase+10, 200, 50), "Toggle Fog"))
		{
			bUseFog = !bUseFog;
			RenderSettings.fog = bUseFog;
		}

		if(GUI.Button (new Rect(10, ybase+70, 200, 50), "Add 100 Buildings"))
		{
			AddBuildings(100);
		}
	}
}
