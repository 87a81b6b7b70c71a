using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the menu screens, the one generic dialog and the code events the scene hooks up by name.
/// </summary>
public class NGUIManager : MonoBehaviour
{
	/// <summary>
	/// Sends methodName to target, delay seconds after the event with this name is activated.
	/// </summary>
	[Serializable]
	public class CodeEvent
	{
		public string name;
		public GameObject target;
		public string methodName;
		public float delay;
	}

	public NGUIScreen_Launch screen_Launch;
	public NGUIScreen_Player screen_Player;
	public NGUIScreen_Worlds screen_Worlds;
	public NGUIScreen_Options screen_Options;

	// The dialog: shown while dialogRoot is active. Each button has a UILabel child and is
	// clicked through its UIEventListener; only as many buttons as the dialog type needs are shown.
	public GameObject dialogRoot;
	public UILabel dialogHeader;
	public UILabel dialogMessage;
	public GameObject[] dialogButtons;

	public CodeEvent[] codeEvents;

	private static NGUIManager instance;

	// Button texts per DialogType, in the enum's order.
	private static readonly string[][] dialogButtonTexts = new string[][]
	{
		new string[] { "OK" },
		new string[] { "OK", "Cancel" },
		new string[] { "Yes", "No" },
		new string[] { "Yes", "No", "Cancel" },
		new string[] { "Yes", "View", "Cancel" },
		new string[] { "Cancel" },
		new string[0]
	};

	public static NGUIManager Instance()
	{
		if (instance == null)
		{
			instance = FindObjectOfType<NGUIManager>();
		}
		return instance;
	}

	/// <summary>
	/// OK and Yes call onOK, No and View call onNo, Cancel calls onCancel; a click closes the dialog
	/// first, so a callback may open another one.
	/// </summary>
	public void Dialog(string header, string message, DialogType type, GenericDialogMessage onOK, GenericDialogMessage onNo, GenericDialogMessage onCancel)
	{
		dialogRoot.SetActive(true);
		dialogHeader.text = header;
		dialogMessage.text = message;
		string[] texts = dialogButtonTexts[(int)type];
		for (int i = 0; i < dialogButtons.Length; i++)
		{
			dialogButtons[i].SetActive(i < texts.Length);
			if (i < texts.Length)
			{
				dialogButtons[i].GetComponentInChildren<UILabel>().text = texts[i];
				GenericDialogMessage callback = onOK;
				if (texts[i] == "No" || texts[i] == "View")
				{
					callback = onNo;
				}
				else if (texts[i] == "Cancel")
				{
					callback = onCancel;
				}
				UIEventListener.Get(dialogButtons[i]).onClick = delegate(GameObject go)
				{
					DialogClose();
					if (callback != null)
					{
						callback();
					}
				};
			}
		}
	}

	public bool DialogIsActive()
	{
		return dialogRoot.activeSelf;
	}

	public void DialogClose()
	{
		dialogRoot.SetActive(false);
	}

	public static bool DrawingDialog()
	{
		return Instance().DialogIsActive();
	}

	public static void ActivateCodeEvent(string eventName)
	{
		NGUIManager manager = Instance();
		foreach (CodeEvent codeEvent in manager.codeEvents)
		{
			if (codeEvent.name == eventName)
			{
				manager.StartCoroutine(manager.RunCodeEvent(codeEvent));
			}
		}
	}

	private IEnumerator RunCodeEvent(CodeEvent codeEvent)
	{
		yield return new WaitForSeconds(codeEvent.delay);
		codeEvent.target.SendMessage(codeEvent.methodName);
	}

	/// <summary>
	/// Gives the controller selection to the default button of the screen now shown.
	/// </summary>
	public void DoAutoSelect()
	{
		foreach (NGUIScreen_Base screen in Screens())
		{
			if (screen.gameObject.activeInHierarchy)
			{
				UICamera.selectedObject = screen.GetDefaultSelectedButton();
				return;
			}
		}
	}

	public NGUIScreen_Base[] Screens()
	{
		return new NGUIScreen_Base[] { screen_Launch, screen_Player, screen_Worlds, screen_Options };
	}
}
