using UnityEngine;

/// <summary>
/// Fills a window's view: StaticConfigure on every show, DynamicConfigure with the configuration
/// the window is navigated or reconfigured with.
/// </summary>
public abstract class WindowViewConfigurator : MonoBehaviour
{
	public Window Window { get; private set; }
	public WindowViewConfiguration Configuration { get; private set; }

	internal void Init(Window window)
	{
		Window = window;
	}

	public void SetConfiguration(WindowViewConfiguration configuration)
	{
		Configuration = configuration;
		DynamicConfigure(configuration);
	}

	protected internal virtual void StaticConfigure(){}
	protected virtual void DynamicConfigure(WindowViewConfiguration configuration){}
}
