using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One screen of the window system: the data entry, the view instantiated from its prefab, and the
/// events its WindowLogic hooks listen to.
/// </summary>
[Serializable]
public class Window
{
	public enum WindowVisibility
	{
		Hidden,
		Foreground,
		Background
	}

	public event Action<Window, bool> OnPreShowLogic;
	public event Action<Window, bool> OnPreHideLogic;
	public event Action<Window, GUIAnimationContext> OnAnimationStartLogic;
	public event Action<Window, GUIAnimationContext> OnAnimationEndLogic;
	public event Action<Window> OnShowLogic;
	public event Action<Window> OnHideLogic;
	public event Action<Window, WindowVisibility> OnVisibilityChangedLogic;

	public WindowId WindowId { get; private set; }
	public string PrefabPath { get; private set; }
	public bool ResetAtHide { get; private set; }
	public List<GUIAnimation> Animations { get; private set; }

	public GameObject GameObject { get; private set; }
	public WindowLogic WindowLogic { get; private set; }
	public WindowViewConfigurator WindowViewConfigurator { get; private set; }
	public WindowAnimator WindowAnimator { get; private set; }
	public WindowVisibility Visibility { get; private set; }

	public bool IsLoaded
	{
		get { return GameObject != null; }
	}

	internal Window(WindowData windowData)
	{
		WindowId = windowData.windowId;
		PrefabPath = windowData.prefabPath;
		ResetAtHide = windowData.resetAtHide;
		Animations = windowData.animations;
		Visibility = WindowVisibility.Hidden;
	}

	/// <summary>
	/// Instantiates the view inactive under the parent, so its scripts wake up only when shown.
	/// </summary>
	internal void Load(Transform parent)
	{
		GameObject prefab = Resources.Load<GameObject>(PrefabPath);
		if (prefab == null)
		{
			throw new InvalidOperationException("No view for window " + WindowId + " at Resources/" + PrefabPath);
		}
		prefab.SetActive(false);
		GameObject = UnityEngine.Object.Instantiate(prefab, parent);
		GameObject.name = WindowId.ToString();
		CheckComponents();
		InitComponents();
	}

	internal virtual void CheckComponents()
	{
		WindowLogic = GameObject.GetComponent<WindowLogic>();
		WindowViewConfigurator = GameObject.GetComponent<WindowViewConfigurator>();
		WindowAnimator = GameObject.GetComponent<WindowAnimator>();
	}

	internal virtual void InitComponents()
	{
		if (WindowLogic != null)
		{
			WindowLogic.Init(this);
		}
		if (WindowViewConfigurator != null)
		{
			WindowViewConfigurator.Init(this);
		}
	}

	internal virtual void TerminateComponents()
	{
		if (WindowLogic != null)
		{
			WindowLogic.Terminate(this);
		}
	}

	internal virtual List<UnityEngine.Object> GetObjectsToDestroy()
	{
		return new List<UnityEngine.Object> { GameObject };
	}

	internal virtual void UnLoad()
	{
		GameObject = null;
		WindowLogic = null;
		WindowViewConfigurator = null;
		WindowAnimator = null;
		Visibility = WindowVisibility.Hidden;
	}

	/// <summary>
	/// Configures the view (static part always, dynamic part when a configuration is given), then
	/// activates it and plays the entry animation.
	/// </summary>
	internal void Show(WindowViewConfiguration configuration, bool forward, bool animated, Action onShown)
	{
		if (WindowViewConfigurator != null)
		{
			WindowViewConfigurator.StaticConfigure();
			if (configuration != null)
			{
				WindowViewConfigurator.SetConfiguration(configuration);
			}
		}
		if (OnPreShowLogic != null)
		{
			OnPreShowLogic(this, forward);
		}
		GameObject.SetActive(true);
		SetVisibility(WindowVisibility.Foreground);
		PlayAnimation(forward ? GUIAnimationContext.Entry : GUIAnimationContext.EntryReturning, animated, () => {
			if (OnShowLogic != null)
			{
				OnShowLogic(this);
			}
			onShown();
		});
	}

	internal void Hide(bool forward, bool animated, Action onHidden)
	{
		if (OnPreHideLogic != null)
		{
			OnPreHideLogic(this, forward);
		}
		PlayAnimation(forward ? GUIAnimationContext.Exit : GUIAnimationContext.ExitReturning, animated, () => {
			GameObject.SetActive(false);
			SetVisibility(WindowVisibility.Hidden);
			if (OnHideLogic != null)
			{
				OnHideLogic(this);
			}
			onHidden();
		});
	}

	internal void SetVisibility(WindowVisibility visibility)
	{
		if (Visibility == visibility)
		{
			return;
		}
		Visibility = visibility;
		if (OnVisibilityChangedLogic != null)
		{
			OnVisibilityChangedLogic(this, visibility);
		}
	}

	/// <summary>
	/// Plays the window's clip for the context through its WindowAnimator; without a clip, an
	/// animator or when not animated, the animation ends at once.
	/// </summary>
	private void PlayAnimation(GUIAnimationContext context, bool animated, Action onEnd)
	{
		if (OnAnimationStartLogic != null)
		{
			OnAnimationStartLogic(this, context);
		}
		GUIAnimation animation = Animations.Find(guiAnimation => guiAnimation.animationContext == context);
		if (!animated || animation == null || WindowAnimator == null)
		{
			if (context == GUIAnimationContext.Entry || context == GUIAnimationContext.EntryReturning)
			{
				// A window without an entry animation is shown in the next frame, once its scripts have started.
				ElmeNex.Core.Utils.Singleton<WindowManager>.Instance.StartCoroutine(EndAnimationNextFrame(context, onEnd));
				return;
			}
			EndAnimation(context, onEnd);
			return;
		}
		WindowAnimator.AnimationDelegate ended = null;
		ended = (guiAnimation) => {
			WindowAnimator.OnAnimationEnd -= ended;
			EndAnimation(context, onEnd);
		};
		WindowAnimator.OnAnimationEnd += ended;
		WindowAnimator.Play(context, animation);
	}

	private System.Collections.IEnumerator EndAnimationNextFrame(GUIAnimationContext context, Action onEnd)
	{
		yield return null;
		EndAnimation(context, onEnd);
	}

	private void EndAnimation(GUIAnimationContext context, Action onEnd)
	{
		if (OnAnimationEndLogic != null)
		{
			OnAnimationEndLogic(this, context);
		}
		onEnd();
	}
}
