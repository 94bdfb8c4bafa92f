/*
 * Describes a popup window: its priority, whether it can be dismissed, the windows it may or may
 * not appear over, and an optional rendered effect texture. It extends the base Window lifecycle.
 * CheckComponents makes sure a PopupWindowView component exists. InitComponents hands that view
 * the rendered effect, and TerminateComponents has the view destroy that effect before base
 * teardown.
 */
using System;
using System.Collections.Generic;
using DebugTools;
using UnityEngine;

[Serializable]                     
public class PopupWindow : Window
{
	public bool CanBeDismissed{ get; private set; }
	public int Priority{ get; private set; }
	public List<WindowId> AllowedWindows { get; private set; }
	public List<WindowId> ForbiddenWindows { get; private set; }	
	public string EffectPath{ get; private set; }
	public Texture2D RenderedEffect{ get; private set; }	
	public PopupWindowView PopupWindowView { get; private set; }
	
	internal PopupWindow(WindowData windowData) : base(windowData)
	{
		// Fresh empty lists are the default. An empty list from windowData is not adopted; a
		// non-empty one is used as the same list object.
		AllowedWindows = new List<WindowId>();
		ForbiddenWindows = new List<WindowId>();

		Priority = windowData.priority;
		if(windowData.allowedWindows.Count != 0)
		{
			AllowedWindows = windowData.allowedWindows;
		}
		if(windowData.forbiddenWindows.Count != 0)
		{
			ForbiddenWindows = windowData.forbiddenWindows;
		}
		CanBeDismissed = windowData.canBeDismissed;
		EffectPath = windowData.effect;
	}

	internal void SetRenderedEffect(Texture2D renderedEffect)
	{
		RenderedEffect = renderedEffect;
	}
	
	internal override void UnLoad()
	{
		PopupWindowView = null;
		base.UnLoad();
	}
	
	internal override List<UnityEngine.Object> GetObjectsToDestroy()
	{
		List<UnityEngine.Object> objectsToBeDestroyed = base.GetObjectsToDestroy();
		// The view is put first, so it comes before the base objects in the destruction list.
		objectsToBeDestroyed.Insert(0, PopupWindowView);
		
		return objectsToBeDestroyed;
	}
	
	internal override void CheckComponents()
	{
		base.CheckComponents();
		PopupWindowView = GameObject.GetComponent<PopupWindowView>();
		if(PopupWindowView == null)
		{
			Debugger.LogInfo(WindowId + " hasn't a PopupWindowView component attached to it. Adding one.");
			PopupWindowView = GameObject.AddComponent<PopupWindowView>();
		}
	}	
	
	internal override void InitComponents()
	{
		base.InitComponents();
		if(PopupWindowView != null)
		{
			// RenderedEffect is whatever SetRenderedEffect stored earlier, so that call must come
			// first for the view to receive the texture.
			PopupWindowView.Init(RenderedEffect);
		}
	}
	
	internal override void TerminateComponents()
	{
		if(PopupWindowView != null)
		{
			PopupWindowView.DestroyRenderedEffect(RenderedEffect);
		}
		base.TerminateComponents();
	}
	
	/// <summary>
	/// Allowed and forbidden lists are exclusive. If only allowed ids exist, the popup may appear
	/// over just those. If only forbidden ids exist, it may appear anywhere except those. With
	/// neither, it may appear anywhere, and with both, nowhere.
	/// </summary>
	internal bool CanBeShownInWindow(WindowId window)
	{		
		if((AllowedWindows.Count != 0) && (ForbiddenWindows.Count != 0)){
			Debugger.LogWarning(WindowId + ". A popup can't have allowed windows and forbidden windows at the same time");	
			return false;
		}
		
		if((AllowedWindows.Count != 0))
		{			
			return AllowedWindows.Contains(window);
		}
		
		if((ForbiddenWindows.Count != 0))
		{						
			return !(ForbiddenWindows.Contains(window));
		}
		
		return true;
	}
}
