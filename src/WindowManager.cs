using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DebugTools;
using ElmeNex.Core.Utils;
using UnityEngine;

/// <summary>
/// Shows the windows of WindowManagerDatabase under its canvas: one navigation window at a time,
/// with a history to go back through, and popups stacked over it. A popup that can not be shown
/// in the current window, or that ranks below the popup on top, waits until it can. Requests made
/// while a transition runs (from the windows' own hooks, for example) run after it, in order.
/// </summary>
public class WindowManager : PersistentSingleton<WindowManager>
{
	public event Action<Window> OnWindowShown;
	public event Action<Window> OnWindowHidden;
	public event Action OnPostUnloadDaemonCicleFinish;

	private WindowManagerDatabase database;
	private GameObject canvas;
	private MemoryManagement memoryManagement;
	private int preloadCount;
	private Dictionary<WindowId, Window> windows = new Dictionary<WindowId, Window>();
	private List<NavigationWindow> history = new List<NavigationWindow>();
	private List<PopupWindow> popups = new List<PopupWindow>();
	private List<PopupAndConfiguration> pendingPopups = new List<PopupAndConfiguration>();
	private Queue<Action> requests = new Queue<Action>();
	private bool busy;
	private int daemonCycle;

	public NavigationWindow CurrentWindow { get; private set; }

	public PopupWindow CurrentPopup
	{
		get { return popups.Count > 0 ? popups[popups.Count - 1] : null; }
	}

	/// <summary>
	/// The navigation windows visited, the current one first. A root window starts it anew.
	/// </summary>
	public List<WindowId> WindowHistory
	{
		get { return history.Select(window => window.WindowId).ToList(); }
	}

	/// <summary>
	/// Loads the settings, the database and the canvas, then shows the first window. After each
	/// navigation, once the memory management delay has passed, the windows that are neither shown
	/// nor wanted by the category (up to preloadCount) are unloaded and the wanted ones preloaded.
	/// </summary>
	public void Init(WindowId initialWindow, MemoryManagement memoryManagement, int preloadCount)
	{
		this.memoryManagement = memoryManagement;
		this.preloadCount = preloadCount;
		database = Resources.Load(WindowManagerSettingsManager.Settings.databasePath, typeof(WindowManagerDatabase)) as WindowManagerDatabase;
		canvas = Instantiate(database.canvas);
		canvas.name = database.canvas.name;
		DontDestroyOnLoad(canvas);
		CreateWindows();
		NavigateTo(initialWindow);
	}

	private void CreateWindows()
	{
		foreach (WindowData windowData in database.WindowsData)
		{
			if (windowData.windowType == WindowType.Navigation)
			{
				windows[windowData.windowId] = new NavigationWindow(windowData);
			}
			else
			{
				windows[windowData.windowId] = new PopupWindow(windowData);
			}
		}
		foreach (WindowData windowData in database.WindowsData.Where(data => data.windowType == WindowType.Navigation))
		{
			NavigationWindow navigationWindow = (NavigationWindow)windows[windowData.windowId];
			foreach (WindowId connection in windowData.connections)
			{
				navigationWindow.AddConnection((NavigationWindow)windows[connection]);
			}
			navigationWindow.ReorderConnectedWindows();
		}
	}

	public void NavigateTo(WindowId windowId, WindowViewConfiguration configuration = null)
	{
		Request(() => {
			PopupWindow popup = windows[windowId] as PopupWindow;
			if (popup != null)
			{
				RequestPopup(popup, configuration);
			}
			else
			{
				Navigate((NavigationWindow)windows[windowId], configuration);
			}
		});
	}

	/// <summary>
	/// Closes the popup on top, or else returns to the previous navigation window. Not animated
	/// when animated is false.
	/// </summary>
	public void Back(bool animated = true)
	{
		Request(() => {
			if (CurrentPopup != null)
			{
				ClosePopup(false, animated, () => ShowPendingPopup(EndRequest));
			}
			else
			{
				NavigateBack(animated);
			}
		});
	}

	public void Reconfigure(WindowId windowId, WindowViewConfiguration configuration)
	{
		Window window = windows[windowId];
		if (window.IsLoaded)
		{
			window.WindowViewConfigurator.SetConfiguration(configuration);
		}
	}

	#region Requests

	private void Request(Action request)
	{
		requests.Enqueue(request);
		ProcessNextRequest();
	}

	private void ProcessNextRequest()
	{
		if (busy || requests.Count == 0)
		{
			return;
		}
		busy = true;
		Singleton<InputManager>.Instance.AddLockContext(InputManagerLockContext.WindowManagerAnimating);
		try
		{
			requests.Dequeue()();
		}
		catch
		{
			busy = false;
			Singleton<InputManager>.Instance.RemoveLockContext(InputManagerLockContext.WindowManagerAnimating);
			throw;
		}
	}

	private void EndRequest()
	{
		busy = false;
		Singleton<InputManager>.Instance.RemoveLockContext(InputManagerLockContext.WindowManagerAnimating);
		ProcessNextRequest();
	}

	#endregion

	#region Navigation windows

	private void Navigate(NavigationWindow target, WindowViewConfiguration configuration)
	{
		CloseAllPopups(() => HideCurrentWindow(true, true, () => {
			if (target.RootWindow)
			{
				history.Clear();
			}
			history.Insert(0, target);
			ShowWindow(target, configuration, true, true);
		}));
	}

	private void NavigateBack(bool animated)
	{
		WindowId backWindowId = GetBackWindow();
		if (backWindowId == WindowId.None)
		{
			Debugger.LogWarning("There is no way back from " + CurrentWindow.WindowId + ".");
			EndRequest();
			return;
		}
		NavigationWindow target = (NavigationWindow)windows[backWindowId];
		int index = history.IndexOf(target, 1);
		if (index > 0)
		{
			history.RemoveRange(0, index);
		}
		else
		{
			history[0] = target;
		}
		HideCurrentWindow(false, animated, () => ShowWindow(target, null, false, animated));
	}

	/// <summary>
	/// A root window has no way back. Otherwise the way back follows the history when a connected
	/// window is in it, or else goes to the nearest lower-level connection.
	/// </summary>
	private WindowId GetBackWindow()
	{
		if (CurrentWindow.RootWindow)
		{
			return WindowId.None;
		}
		int lastVisit = history.FindLastIndex(window => window == CurrentWindow);
		if (history.Skip(lastVisit + 1).Any(window => CurrentWindow.IsConnectedTo(window)))
		{
			return CurrentWindow.GetBackWindowByHistory(history);
		}
		List<WindowId> backWindows = CurrentWindow.GetInmediateBackWindows();
		return backWindows == null ? WindowId.None : backWindows[0];
	}

	private void HideCurrentWindow(bool forward, bool animated, Action onHidden)
	{
		NavigationWindow window = CurrentWindow;
		if (window == null)
		{
			onHidden();
			return;
		}
		window.Hide(forward, animated, () => {
			WindowHidden(window);
			onHidden();
		});
	}

	private void ShowWindow(NavigationWindow window, WindowViewConfiguration configuration, bool forward, bool animated)
	{
		CurrentWindow = window;
		Load(window);
		window.Show(configuration, forward, animated, () => {
			WindowShown(window);
			StartCoroutine(UnloadDaemon(++daemonCycle));
			ShowPendingPopup(EndRequest);
		});
	}

	#endregion

	#region Popups

	private void RequestPopup(PopupWindow popup, WindowViewConfiguration configuration)
	{
		if (popups.Contains(popup))
		{
			if (configuration != null)
			{
				popup.WindowViewConfigurator.SetConfiguration(configuration);
			}
			EndRequest();
			return;
		}
		PopupAndConfiguration popupAndConfiguration = new PopupAndConfiguration(popup, configuration);
		if (CanShowNow(popup))
		{
			ShowPopup(popupAndConfiguration, EndRequest);
		}
		else
		{
			AddPendingPopup(popupAndConfiguration);
			EndRequest();
		}
	}

	private bool CanShowNow(PopupWindow popup)
	{
		return popup.CanBeShownInWindow(CurrentWindow.WindowId) && (CurrentPopup == null || popup.Priority >= CurrentPopup.Priority);
	}

	/// <summary>
	/// Pending popups are kept from the highest priority down, in request order within one
	/// priority.
	/// </summary>
	private void AddPendingPopup(PopupAndConfiguration popupAndConfiguration)
	{
		int index = pendingPopups.FindIndex(pending => pending.Popup.Priority < popupAndConfiguration.Popup.Priority);
		pendingPopups.Insert(index < 0 ? pendingPopups.Count : index, popupAndConfiguration);
	}

	private void ShowPendingPopup(Action onDone)
	{
		PopupAndConfiguration next = pendingPopups.Find(pending => !popups.Contains(pending.Popup) && CanShowNow(pending.Popup));
		if (next == null)
		{
			onDone();
			return;
		}
		pendingPopups.Remove(next);
		ShowPopup(next, onDone);
	}

	private void ShowPopup(PopupAndConfiguration popupAndConfiguration, Action onShown)
	{
		PopupWindow popup = popupAndConfiguration.Popup;
		TopWindow().SetVisibility(Window.WindowVisibility.Background);
		Load(popup);
		popups.Add(popup);
		popup.Show(popupAndConfiguration.Configuration, true, true, () => {
			WindowShown(popup);
			onShown();
		});
	}

	private void ClosePopup(bool forward, bool animated, Action onClosed)
	{
		PopupWindow popup = CurrentPopup;
		popups.Remove(popup);
		popup.Hide(forward, animated, () => {
			TopWindow().SetVisibility(Window.WindowVisibility.Foreground);
			WindowHidden(popup);
			onClosed();
		});
	}

	private void CloseAllPopups(Action onClosed)
	{
		if (CurrentPopup == null)
		{
			onClosed();
			return;
		}
		ClosePopup(true, true, () => CloseAllPopups(onClosed));
	}

	private Window TopWindow()
	{
		if (CurrentPopup != null)
		{
			return CurrentPopup;
		}
		return CurrentWindow;
	}

	#endregion

	#region Loading

	private void WindowShown(Window window)
	{
		if (OnWindowShown != null)
		{
			OnWindowShown(window);
		}
	}

	private void WindowHidden(Window window)
	{
		if (OnWindowHidden != null)
		{
			OnWindowHidden(window);
		}
		if (window.ResetAtHide)
		{
			Unload(window);
		}
	}

	private void Load(Window window)
	{
		if (!window.IsLoaded)
		{
			window.Load(canvas.transform);
		}
	}

	private void Unload(Window window)
	{
		window.TerminateComponents();
		List<UnityEngine.Object> objectsToDestroy = window.GetObjectsToDestroy();
		window.UnLoad();
		foreach (UnityEngine.Object objectToDestroy in objectsToDestroy)
		{
			Destroy(objectToDestroy);
		}
	}

	/// <summary>
	/// Runs after each navigation; a later navigation supersedes it.
	/// </summary>
	private IEnumerator UnloadDaemon(int cycle)
	{
		yield return new WaitForSeconds(memoryManagement.Delay);
		yield return new WaitUntil(() => !busy);
		if (cycle != daemonCycle)
		{
			yield break;
		}
		List<Window> windowsToKeep = GetWindowsToKeep();
		foreach (Window window in windows.Values.Where(window => window.IsLoaded && !windowsToKeep.Contains(window)).ToList())
		{
			Unload(window);
		}
		foreach (Window window in windowsToKeep)
		{
			Load(window);
		}
		yield return Resources.UnloadUnusedAssets();
		if (OnPostUnloadDaemonCicleFinish != null)
		{
			OnPostUnloadDaemonCicleFinish();
		}
	}

	private List<Window> GetWindowsToKeep()
	{
		List<Window> windowsToKeep = new List<Window> { CurrentWindow };
		windowsToKeep.AddRange(popups.Cast<Window>());
		windowsToKeep.AddRange(GetPreloadWindows().Except(windowsToKeep));
		return windowsToKeep;
	}

	/// <summary>
	/// Specific: the current window's own preload list; Connected: its connections, highest level
	/// first; both up to preloadCount. All keeps every loaded window; None keeps no other.
	/// </summary>
	private IEnumerable<Window> GetPreloadWindows()
	{
		switch (memoryManagement.Category)
		{
		case WindowCategory.Specific:
			return CurrentWindow.SpecificPreload.Take(preloadCount).Select(windowId => windows[windowId]);
		case WindowCategory.Connected:
			return CurrentWindow.ConnectedWindows.Take(preloadCount).Cast<Window>();
		case WindowCategory.All:
			return windows.Values.Where(window => window.IsLoaded);
		default:
			return Enumerable.Empty<Window>();
		}
	}

	#endregion
}
