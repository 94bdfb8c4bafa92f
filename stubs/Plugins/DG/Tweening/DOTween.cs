// Stands in for DG.Tweening.DOTween: starts tweens, which run on the engine's frames.
namespace DG.Tweening
{
	public static class DOTween
	{
		public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			Tweener tweener = new IntTweener(getter, setter, endValue, duration);
			DOTweenComponent.Add(tweener);
			return tweener;
		}
	}
}
