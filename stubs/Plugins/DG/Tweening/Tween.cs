// Stands in for DG.Tweening.Tween (DOTween): a running tween, advanced by DOTweenComponent each frame.
using UnityEngine;

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal Ease ease = Ease.InOutQuad;
		internal TweenCallback onUpdate;

		private readonly float duration;
		private float elapsed;
		private bool started;

		protected Tween(float duration)
		{
			this.duration = duration;
		}

		/// <summary>
		/// Moves the tween on by deltaTime and returns true once it has reached its end.
		/// </summary>
		internal bool Advance(float deltaTime)
		{
			if (!started)
			{
				started = true;
				Begin();
			}
			elapsed += deltaTime;
			float position = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
			Apply(Evaluate(position));
			if (onUpdate != null)
			{
				onUpdate();
			}
			return position >= 1f;
		}

		internal void Complete()
		{
			if (!started)
			{
				started = true;
				Begin();
			}
			Apply(1f);
		}

		protected abstract void Begin();

		protected abstract void Apply(float easedPosition);

		private float Evaluate(float position)
		{
			switch (ease)
			{
				case Ease.InOutQuad:
					return position < 0.5f ? 2f * position * position : 1f - 2f * (1f - position) * (1f - position);
				default:
					return position;
			}
		}
	}
}
