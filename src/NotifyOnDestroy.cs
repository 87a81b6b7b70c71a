/*
 * Logs a warning with the destroyed object's name and its parent's name, left empty when it has no
 * parent.
 */
using UnityEngine;

public class NotifyOnDestroy : MonoBehaviour 
{
	void OnDestroy()
	{
		string parentName = string.Empty;
		if (transform.parent != null)
		{
			parentName = transform.parent.gameObject.name;
		}
		Debug.LogWarning("Object destroyed: " + name + " parent: " + parentName);
	}
}
