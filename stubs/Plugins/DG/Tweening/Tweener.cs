// Stands in for DG.Tweening.Tweener (DOTween): a tween of one value from its current value to an end value.
namespace DG.Tweening
{
	public abstract class Tweener : Tween
	{
		protected Tweener(float duration) : base(duration)
		{
		}
	}
}
