/*
 * Serves as the base for MonoBehaviour scripts that react to a Window's lifecycle. Init stores the
 * window and attaches seven handlers to its logic events, and Terminate detaches them. Subclasses
 * override the empty virtual handlers they need.
 */
using UnityEngine;

public abstract class WindowLogic : MonoBehaviour
{
	protected WindowLogic(){}
	
	public Window Window { get; private set;}
	
	public void Init(Window window)
	{
		Window = window;
		SubscribeToWindowEvents(window);
	}
	
	/// <summary>
	/// Detaches from the window passed in, so this should be the same window given to Init. The
	/// Window property is not cleared.
	/// </summary>
	public void Terminate(Window window)
	{
		UnsubscribeToWindowsEvents(window);	
	}	
	
	private void SubscribeToWindowEvents(Window window)
	{
		window.OnPreShowLogic += WindowPreShow;
		window.OnPreHideLogic += WindowPreHide;			
		window.OnAnimationStartLogic += WindowAnimationStarted;
		window.OnAnimationEndLogic += WindowAnimationEnded;
		window.OnShowLogic += WindowShown;
		window.OnHideLogic += WindowHidden;
		window.OnVisibilityChangedLogic += VisibilityChanged;
	}
	
	private void UnsubscribeToWindowsEvents(Window window)
	{
		window.OnPreShowLogic -= WindowPreShow;
		window.OnPreHideLogic -= WindowPreHide;			
		window.OnAnimationStartLogic -= WindowAnimationStarted;
		window.OnAnimationEndLogic -= WindowAnimationEnded;
		window.OnShowLogic -= WindowShown;
		window.OnHideLogic -= WindowHidden;
		window.OnVisibilityChangedLogic -= VisibilityChanged;
	}	
	
	private void VisibilityChanged(Window window, Window.WindowVisibility visibility)
	{
		// Only Foreground and Background are routed to handlers, and any other visibility value is
		// ignored.
		switch(visibility)
		{
		case Window.WindowVisibility.Foreground:
			WindowOnForeground(window);
			break;
		case Window.WindowVisibility.Background:
			WindowOnBackground(window);
			break;
		}
	}
	
	protected virtual void WindowPreShow(Window window, bool forward){}
	protected virtual void WindowPreHide(Window window, bool forward){}
	protected virtual void WindowAnimationStarted(Window window, GUIAnimationContext guiAnimationContext){}
	protected virtual void WindowAnimationEnded(Window window, GUIAnimationContext guiAnimationContext){}
	protected virtual void WindowShown(Window window){}
	protected virtual void WindowHidden(Window window){}	
	protected virtual void WindowOnForeground(Window window){}
	protected virtual void WindowOnBackground(Window window){}
}
