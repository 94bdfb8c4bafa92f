// Stands in for DG.Tweening.TweenCallback (DOTween): a tween's step callback.
namespace DG.Tweening
{
	public delegate void TweenCallback();
}
