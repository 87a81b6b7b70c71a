using UnityEngine;

/// <summary>
/// A menu screen; NGUIManager shows one at a time.
/// </summary>
public class NGUIScreen_Base : MonoBehaviour
{
	public GameObject defaultSelectedButton;

	public virtual void OnEnable()
	{
		// A screen takes the controller selection when shown.
		UICamera.selectedObject = GetDefaultSelectedButton();
	}

	public virtual GameObject GetDefaultSelectedButton()
	{
		return defaultSelectedButton;
	}

	/// <summary>
	/// Hides the other screens before showing this one.
	/// </summary>
	public void EnableScreen()
	{
		foreach (NGUIScreen_Base screen in NGUIManager.Instance().Screens())
		{
			if (screen != this)
			{
				screen.gameObject.SetActive(false);
			}
		}
		gameObject.SetActive(true);
	}

	protected GameState Game()
	{
		return GameState.Instance();
	}
}
