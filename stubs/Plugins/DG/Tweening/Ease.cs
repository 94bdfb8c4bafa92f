// Stands in for DG.Tweening.Ease (DOTween): the easing curves the game uses.
namespace DG.Tweening
{
	public enum Ease
	{
		InOutQuad,
	}
}
