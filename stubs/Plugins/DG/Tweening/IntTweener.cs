// Stands in for DOTween's int tweener: moves an int from its value at the start to the end value.
using System;

namespace DG.Tweening
{
	internal sealed class IntTweener : Tweener
	{
		private readonly DOGetter<int> getter;
		private readonly DOSetter<int> setter;
		private readonly int endValue;
		private int startValue;

		public IntTweener(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) : base(duration)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
		}

		protected override void Begin()
		{
			startValue = getter();
		}

		protected override void Apply(float easedPosition)
		{
			setter((int)Math.Round(startValue + (endValue - startValue) * easedPosition));
		}
	}
}
