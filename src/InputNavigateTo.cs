using ElmeNex.Core.Utils;

/// <summary>
/// A GUI input that opens the window named in the view.
/// </summary>
public class InputNavigateTo : GUIInput
{
	public WindowId windowId;

	public override void Action()
	{
		Singleton<WindowManager>.Instance.NavigateTo(windowId);
	}
}
