using ElmeNex.Core.Utils;

/// <summary>
/// A GUI input that opens the window it names.
/// </summary>
public class InputNavigation : GUIInput
{
	public WindowId window;

	public override void Action()
	{
		Singleton<WindowManager>.Instance.NavigateTo(window);
	}
}
