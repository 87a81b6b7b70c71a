using UnityEngine;

using Parse;

public class NativeInterface : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	
	}

	// native initialization method for any/all startup behavior
	public static void DoNativeInit()
	{
	}

}
