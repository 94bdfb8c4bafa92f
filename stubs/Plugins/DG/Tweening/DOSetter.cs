// Stands in for DG.Tweening.DOSetter<T> (DOTween): writes the tweened value.
namespace DG.Tweening
{
	public delegate void DOSetter<in T>(T pNewValue);
}
