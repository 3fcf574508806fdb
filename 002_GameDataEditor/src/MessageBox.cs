using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The system dialog box, drawn by the device: it keeps the message, the button texts and their
/// actions until a button is pressed (Click runs that button's action and closes the box) or
/// CloseMessageBox closes it. A new dialog replaces the one shown.
/// </summary>
public class MessageBox
{
	private static MessageBox instance;
	public bool isShowing;
	public string message;
	public string[] buttons = new string[0];
	public UnityAction[] actions = new UnityAction[0];

	public static MessageBox Instance()
	{
		if (instance == null)
		{
			instance = new MessageBox();
		}
		return instance;
	}

	public static void ShowTip(string message, string okText, UnityAction okAction)
	{
		Instance().Show(message, new string[] { okText }, new UnityAction[] { okAction });
	}

	public static void ShowYesNoDialog(string message, string yesText, UnityAction yesAction, string noText, UnityAction noAction)
	{
		Instance().Show(message, new string[] { yesText, noText }, new UnityAction[] { yesAction, noAction });
	}

	/// <summary>
	/// The store's rating panel for the app; it has no buttons of the game's.
	/// </summary>
	public static void ShowRatepanel(string appName)
	{
		Instance().Show(appName, new string[0], new UnityAction[0]);
	}

	public void CloseMessageBox()
	{
		isShowing = false;
	}

	public void Click(int index)
	{
		if (!isShowing || index < 0 || index >= actions.Length)
		{
			return;
		}
		isShowing = false;
		if (actions[index] != null)
		{
			actions[index]();
		}
	}

	private void Show(string message, string[] buttons, UnityAction[] actions)
	{
		Debug.Log("MessageBox: " + message);
		this.message = message;
		this.buttons = buttons;
		this.actions = actions;
		isShowing = true;
	}
}
