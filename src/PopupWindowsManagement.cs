/*
 * Two small holders whose values are set only in their constructors. One pairs a window category
 * with a delay. The other pairs a popup window with a view configuration.
 */
using ElmeNex.Core.Managers;

public class MemoryManagement {
	public WindowCategory Category { get; private set; }
	public float Delay { get; private set; }

	public MemoryManagement(WindowCategory category, float delay) {
		this.Category = category;
		this.Delay = delay;
	}
}

public class PopupAndConfiguration {
	public PopupWindow Popup { get; private set; }

	public WindowViewConfiguration Configuration { get; private set; }

	public PopupAndConfiguration(PopupWindow popup, WindowViewConfiguration configuration) {
		this.Popup = popup;
		this.Configuration = configuration;
	}
}
