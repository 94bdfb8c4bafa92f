// Stands in for DG.Tweening.TweenExtensions (DOTween): controls of a tween; like DOTween's, they accept a tween never made.
namespace DG.Tweening
{
	public static class TweenExtensions
	{
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t == null)
			{
				return;
			}
			if (complete)
			{
				t.Complete();
			}
			DOTweenComponent.Remove(t);
		}
	}
}
