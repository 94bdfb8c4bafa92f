/*
 * Holds the serializable settings of a single window, covering both navigation fields
 * (connections, level, root flag, preload list) and popup fields (priority, dismissal, allowed and
 * forbidden windows, effect path). NavigationWindow and PopupWindow read their settings from it.
 */
using System.Collections.Generic;

[System.Serializable]
public class WindowData
{
	public WindowType windowType;
	public string prefabPath;
	public WindowId windowId;
	public List<GUIAnimation> animations = new List<GUIAnimation>();
	public List<WindowId> connections;
	public int level;
    public bool rootWindow;
    public bool resetAtHide;
	public List<WindowId> specificPreload = new List<WindowId>();
	public int priority;
	public bool canBeDismissed;
	public List<WindowId> allowedWindows = new List<WindowId>();	
	public List<WindowId> forbiddenWindows = new List<WindowId>();
	public string effect;
	
	/// <summary>
	/// Stores every argument as given. The default empty lists are replaced by the passed lists, so
	/// a null argument leaves that field null.
	/// </summary>
	public WindowData(WindowType windowType, string prefabPath, WindowId windowId, List<GUIAnimation> animations, List<WindowId> connections, int level, bool rootWindow, bool resetAtHide, List<WindowId> specificPreload, int priority, bool canBeDismissed, List<WindowId> allowedWindows, List<WindowId> forbiddenWindows, string effect)
	{
		this.windowType = windowType;
		this.prefabPath = prefabPath;
		this.windowId = windowId;
		this.animations = animations;
		this.connections = connections;
		this.level = level;
		this.rootWindow = rootWindow;
		this.resetAtHide = resetAtHide;
		this.specificPreload = specificPreload;
		this.priority = priority;
		this.canBeDismissed = canBeDismissed;
		this.allowedWindows = allowedWindows;
		this.forbiddenWindows = forbiddenWindows;
		this.effect = effect;
	}
}
