// Stand-in for the NGUI-style UI library the game's screens use: labels, textures, grids, button
// key links, click listeners and the UI camera's input switch. Not the library's code.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture;
}

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 50f;

	// Lays the active children out in order, one cell apart.
	public void Reposition()
	{
		int row = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(0f, -cellHeight * row, 0f);
			row++;
		}
	}
}

public class UIButtonKeys : MonoBehaviour
{
	public GameObject onUp;
	public GameObject onDown;
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener ? listener : go.AddComponent<UIEventListener>();
	}
}

public class UICamera : MonoBehaviour
{
	public enum ControlScheme { Mouse, Touch, Controller }

	public static ControlScheme currentScheme;
	public static bool disableInput;
	public static GameObject selectedObject;

	// The host's click: calls the object's onClick unless input is disabled.
	public static bool Click(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (disableInput || !listener || listener.onClick == null) return false;
		listener.onClick(go);
		return true;
	}
}

public static class NGUITools
{
	public static float soundVolume = 1f;
}
