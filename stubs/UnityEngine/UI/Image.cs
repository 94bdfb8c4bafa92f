// Stands in for UnityEngine.UI.Image: a sprite with a fill amount kept between 0 and 1.
namespace UnityEngine.UI
{
	public class Image : MaskableGraphic
	{
		public Sprite sprite;

		float fill = 1f;

		public float fillAmount
		{
			get { return fill; }
			set { fill = Mathf.Clamp(value, 0f, 1f); }
		}
	}
}
