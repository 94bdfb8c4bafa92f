using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Backdrop of a popup: shows the rendered effect behind it, when the view has an image for it.
/// </summary>
public class PopupWindowView : MonoBehaviour
{
	public RawImage effectImage;

	public void Init(Texture2D renderedEffect)
	{
		if (effectImage != null)
		{
			effectImage.texture = renderedEffect;
		}
	}

	public void DestroyRenderedEffect(Texture2D renderedEffect)
	{
		if (effectImage != null)
		{
			effectImage.texture = null;
		}
		if (renderedEffect != null)
		{
			Destroy(renderedEffect);
		}
	}
}
