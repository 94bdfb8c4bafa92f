// Stands in for DG.Tweening.DOGetter<T> (DOTween): reads the tweened value.
namespace DG.Tweening
{
	public delegate T DOGetter<out T>();
}
