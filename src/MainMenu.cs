using System;
using ElmeNex.Core.Utils;

/// <summary>
/// The main menu's buttons: the mode the player picks is kept on the Blackboard, then its first
/// window opens.
/// </summary>
public class MainMenu : WindowLogic
{
	public void SelectMode(string mode)
	{
		Singleton<Blackboard>.Instance.gameMode = (Blackboard.GameMode)Enum.Parse(typeof(Blackboard.GameMode), mode);
	}

	public void Open(string window)
	{
		Singleton<WindowManager>.Instance.NavigateTo((WindowId)Enum.Parse(typeof(WindowId), window));
	}
}
