// Stands in for UnityEngine.UI.Outline: an outline effect around a graphic.
namespace UnityEngine.UI
{
	public class Outline : Shadow
	{
	}
}
