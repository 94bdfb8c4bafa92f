using UnityEngine.SceneManagement;

/// <summary>
/// Shown in "Loader Scene" after a match: loads "Menu Scene", where the score menu opens.
/// </summary>
public class LoaderScene : WindowLogic
{
	protected override void WindowShown(Window window)
	{
		SceneManager.LoadScene("Menu Scene");
	}
}
