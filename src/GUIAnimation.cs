/*
 * Serializable description of one window animation: its clip, start delay, duration and the
 * context and window pair whose names select the animator state. The short constructor leaves
 * delay at zero and sets windowId to None.
 */
using UnityEngine;

[System.Serializable]
public class GUIAnimation {
	public GUIAnimationContext animationContext;
	public AnimationClip animation;
	public float delay;
	public float duration;
	public WindowId windowId;

	public GUIAnimation(GUIAnimationContext animationContext, AnimationClip animation, float duration) {
		this.animationContext = animationContext;
		this.animation = animation;
		this.duration = duration;
		windowId = WindowId.None;
	}

	public GUIAnimation(GUIAnimationContext animationContext, AnimationClip animation, float delay, float duration, WindowId windowId) {
		this.animationContext = animationContext;
		this.animation = animation;
		this.delay = delay;
		this.duration = duration;
		this.windowId = windowId;
	}

	public string GetGUIAnimationName() {
		// Joins the context and window id with an underscore; for example, context Loop with
		// window None gives "Loop_None".
		return this.animationContext.ToString() + "_" + this.windowId;
	}
}
