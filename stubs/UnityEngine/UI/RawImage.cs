// Stands in for UnityEngine.UI.RawImage: a texture shown as is.
namespace UnityEngine.UI
{
	public class RawImage : MaskableGraphic
	{
		public Texture texture;
	}
}
