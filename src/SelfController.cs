/*
 * Implements ILayoutSelfController with empty layout callbacks, so the layout passes leave this
 * RectTransform as it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelfController : MonoBehaviour, ILayoutSelfController {

	public float aspectRatio = 1f;

    public void SetLayoutHorizontal()
    {
    }

    public void SetLayoutVertical()
    {
    }

	private Rect GetParentRect()
	{
		return transform.parent.GetComponent<RectTransform>().rect;
	}

	private Rect GetRect(){
		return gameObject.GetComponent<RectTransform>().rect;
	}

}
