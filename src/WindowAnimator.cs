/*
 * Plays a window's GUI animations on its Animator by state name and raises OnAnimationEnd when
 * they finish. Play starts the state at once, or, with a positive delay, holds it paused on its
 * first frame until the delay passes. TweenStarted and TweenEnded pick the end point from the sign
 * of the duration: a negative duration ends at the start, zero or more at the end. Ending snaps
 * the animator to the clip's last frame and disables it. It then waits for the end of the frame
 * and invokes the event with the stored animation.
 */
using System.Collections;
using DebugTools;
using UnityEngine;

public class WindowAnimator : MonoBehaviour {
	public delegate void AnimationDelegate(GUIAnimation animation);
	public event AnimationDelegate OnAnimationEnd;

	[SerializeField] private GUIAnimation guiAnimation;
	[SerializeField] private Animator animator;
	/// <summary>
	/// Running delay coroutine; Play stops it so that an older delayed animation cannot start
	/// later.
	/// </summary>
	private Coroutine waitDelay;

	private void Awake() {
		// Replaces any serialized animator with the Animator component on this object.
		this.animator = this.GetComponent<Animator>();
		if (this.animator == null) {
			Debugger.LogError("There are no animator attached to this window.");
		}
	}

	/// <summary>
	/// Stores the animation so that the tween callbacks and LogicDelay act on the most recent one.
	/// An animation still waiting for its delay is dropped, and its held first frame released.
	/// </summary>
	public void Play(GUIAnimationContext context, GUIAnimation animationToPlay) {
		this.guiAnimation = animationToPlay;
		if (this.waitDelay != null) {
			StopCoroutine(this.waitDelay);
			this.animator.speed = 1;
		}

		// Negative delays clamp to 0 and play immediately; for example, -1 becomes 0.
		animationToPlay.delay = Mathf.Clamp(animationToPlay.delay, 0, float.PositiveInfinity);

		if (animationToPlay.delay != 0) {
			this.waitDelay = StartCoroutine(this.WaitDelay(context, animationToPlay));
		} else {
			this.PlayAnimation(context, animationToPlay);
		}
	}

	public IEnumerator WaitDelay(GUIAnimationContext context, GUIAnimation animationToPlay) {
		// Setting speed to 0 right after Play freezes the state on its first frame during the
		// wait.
		this.animator.Play(animationToPlay.GetGUIAnimationName());
		this.animator.speed = 0;

		Debugger.LogVerbose("Waiting delay started animation: " + animationToPlay.animationContext);
		yield return new WaitForSeconds(animationToPlay.delay);
		Debugger.LogVerbose("Waiting delay ended animation: " + animationToPlay.animationContext);

		animator.speed = 1;
		animator.StopPlayback();
		this.PlayAnimation(context, animationToPlay);
	}

	private void PlayAnimation(GUIAnimationContext context, GUIAnimation animationToPlay) {
		if (this.animator != null) {
			this.animator.enabled = true;
			if (context == GUIAnimationContext.Loop) {
				// Loop states cross-fade and pass 5% of the duration as the transition length; for
				// example, a duration of 2 gives 0.1.
				animator.CrossFade(animationToPlay.GetGUIAnimationName(), animationToPlay.duration * 0.05f);
			} else {
				animator.Play(animationToPlay.GetGUIAnimationName());
			}
		} else {
			Debugger.LogDebug("There is no animator to play the animation: " + animationToPlay.animationContext);
		}
	}

	public void TweenEnded() {
		// A duration of zero or more ends on the tween's end, and only when the event has a
		// subscriber.
		if (this.guiAnimation.duration >= 0 && this.OnAnimationEnd != null) {
			StartCoroutine(LogicDelay());
		}
	}

	public void TweenStarted() {
		if (this.guiAnimation.duration < 0 && this.OnAnimationEnd != null) {
			StartCoroutine(LogicDelay());
		}
	}

	public IEnumerator LogicDelay() {
		this.SampleAnimationEnd();
		// Disabling the animator after sampling keeps the sampled last frame on screen.
		this.animator.enabled = false;

		// The event fires only at the end of the frame, after rendering.
		yield return new WaitForEndOfFrame();

		this.OnAnimationEnd(this.guiAnimation);
	}

	private void SampleAnimationEnd() {
		float totalFrames = this.guiAnimation.animation.frameRate * this.guiAnimation.animation.length;
		// Normalized time of the last frame: a 30 fps clip one second long has 30 frames, giving
		// 29/30, about 0.967.
		float normalizedTime = (totalFrames - 1.0f) / totalFrames;
		this.animator.Play(this.guiAnimation.GetGUIAnimationName(), 0, normalizedTime);
		// Update(0) applies the pose now without advancing time.
		this.animator.Update(0f);
		this.animator.StopPlayback();
	}
}
