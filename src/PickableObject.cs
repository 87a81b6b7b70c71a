using UnityEngine;

public class PickableObject {
	// The PickableObject class is used to wrap objects that are pickable in the scene

	//The id = spawnable id, unique ID that is used to link the config file with the spawnable object in the scene.
	public string id;
	public string name; //name that is displayed in the scene.
	public Texture tex; //texture on texture button
	
	public PickableObject(
		string ID
		, Texture texture)
	{
		this.id = ID;
		this.tex = texture;
	}
}
