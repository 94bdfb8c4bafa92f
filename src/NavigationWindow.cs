/*
 * Represents a window in a navigation flow chart: each window has a level and a runtime list of
 * connected windows. Connected windows at the same or lower level count as places to go back to,
 * and those at the same or higher level count as branches. Back targets are chosen in one of two
 * ways. One is by level, from the top-level back windows. The other is by a history list, with a
 * level-based fallback when the history gives no connected entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DebugTools;
using ElmeNex.Core.Utils;

[Serializable]
public class NavigationWindow : Window
{
	public int Level{ get; private set; }
	public bool RootWindow{ get; private set; }
	public List<WindowId> SpecificPreload{ get; private set; }

	/// <summary>
	/// Left out of serialization. It is filled at runtime through AddConnection.
	/// </summary>
	[NonSerialized] List<NavigationWindow> connectedWindows = new List<NavigationWindow>();
	public List<NavigationWindow> ConnectedWindows
	{
		get
		{ 
			return connectedWindows;
		}
		private set
		{
			connectedWindows = value;
		}
	}

	internal NavigationWindow(WindowData windowData) : base(windowData)
	{
		Level = windowData.level;
		RootWindow = windowData.rootWindow;
		SpecificPreload = windowData.specificPreload;
	}

	public bool CanReturnToPreviousWindow {
		get 
		{
			// True only for a non-root window that is directly connected to the second entry of
			// the manager's window history.
			return !RootWindow && ConnectedWindows.Any(navigationWindow => navigationWindow.WindowId == Singleton<WindowManager>.Instance.WindowHistory[1]);
		}
	}

	internal void AddConnection(NavigationWindow connectedWindow)
	{
		ConnectedWindows.Add(connectedWindow);
	}
	
	internal void ReorderConnectedWindows()
	{
		// Replaces the list with a new one sorted from highest level to lowest, so later reads of
		// ConnectedWindows see that order.
		ConnectedWindows = ConnectedWindows.OrderByDescending(w => w.Level).ToList();
	}

	internal bool IsConnectedTo(NavigationWindow window)
	{
		return ConnectedWindows.Contains(window);
	}
	
	internal bool BranchesFlow()
	{
		// Counts connections whose level is at least this window's own level. With own level 2 and
		// connected levels 3, 2 and 1 the count is 2, so the flow branches.
		int firstLevelhreshold = ConnectedWindows.OrderByDescending(w => w.Level).Count(window => window.Level >= Level);

		if (firstLevelhreshold >= 2)
		{
			return true;
		}

		return false;
	}

	internal List<WindowId> GetInmediateBackWindows()
	{
		if (GetBackWindows().Count != 0)
		{
			// Back windows are sorted by level, highest first, so index 0 holds the top back
			// level. With own level 3 and connected levels 2, 2 and 1, the two level-2 ids are
			// returned.
			int levelThreshold = GetBackWindows()[0].Level;
			return GetBackWindows().Where(backWindow => backWindow.Level == levelThreshold).Select(backWindow => backWindow.WindowId).ToList();
		}

		// The caller gets null, not an empty list, when there is no back window.
		return null;
	}

	private List<NavigationWindow> GetBackWindows()
	{
		// Equal-level connections count as back windows as well as lower ones.
		List<NavigationWindow> backWindows = ConnectedWindows.Where(window => window.Level <= Level).ToList();

		if (backWindows.Count > 0)
		{
			backWindows = backWindows.OrderByDescending(w => w.Level).ToList();
		}

		return backWindows;
	}

	internal List<WindowId> GetBackWindowsId()
	{
		return GetBackWindows().Select(window => window.WindowId).ToList();
	}
	
	private bool IsBackWindow(WindowId windowToCheck)
	{
		return GetBackWindows().Any(window => window.WindowId == windowToCheck);	
	}

	internal WindowId GetBackWindowByHistory(List<NavigationWindow> history)
	{
		// Scans forward from the last time this window appears in the history and returns the
		// first entry that is one of its connections.
		int indexOfLastElementRepeated = history.FindLastIndex(window => window.WindowId == WindowId);
		for (int i = indexOfLastElementRepeated; i < history.Count; i++)
		{
			WindowId backWindow = history[i].WindowId;
			if (connectedWindows.Any(navigationWindow => navigationWindow.WindowId == backWindow))
			{
				return backWindow;
			}
		}

		Debugger.LogWarning("No way to go back using history. Trying to go back using window level. Are you sure that your flow chart is properly configured?");
		// As a fallback, it picks the history entry with the highest level among the back windows,
		// or None when the history holds none.
		List<NavigationWindow> backWindows = history.Where(windowHistory => IsBackWindow(windowHistory.WindowId)).ToList();		
		// OrderByDescending is stable, so back windows with equal levels keep their history order.
		backWindows = backWindows.OrderByDescending(w => w.Level).ToList();
		if (backWindows.Count == 0)
		{
			return WindowId.None;
		}
		Debugger.LogDebug("Top back candidate of " + WindowId + " :" + backWindows[0].WindowId);

		return backWindows[0].WindowId;
	}
}
