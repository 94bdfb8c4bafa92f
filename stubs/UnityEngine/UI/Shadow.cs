// Stands in for UnityEngine.UI.Shadow: a shadow effect whose colour is kept.
namespace UnityEngine.UI
{
	public class Shadow : BaseMeshEffect
	{
		public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
	}
}
