/*
 * Gives Unity's layout system minimum sizes based on the parent RectTransform's height: min width
 * equals that height and min height is that height times aspectRatio. For example, a parent 100
 * tall with aspectRatio 0.5 gives a width of 100 and a height of 50. Preferred and flexible sizes
 * keep whatever was last set, which is zero by default.
 */
using UnityEngine;
using UnityEngine.UI;

public class ElementByAspect : MonoBehaviour, ILayoutElement {

	public float aspectRatio = 1f;
	private float _flexibleHeight;
	private float _flexibleWidth;
	private float _minHeight;
	private float _minWidth;
	private float _preferredHeight;
	private float _preferredWidth;
	
	public float flexibleHeight {
		get { return _flexibleHeight; }
		set {_flexibleHeight = value; }
	}
	
	public float flexibleWidth {
		get { return _flexibleWidth; }
		set {_flexibleWidth = value; }
	}
	
	/// <summary>
	/// When several ILayoutElements are on one object, the one with the highest priority wins; this
	/// reports the public priority field.
	/// </summary>
	public int layoutPriority {
		get { return priority;}
	}
	
	public float minHeight {
		get { return _minHeight; }
		set {_minHeight = value; }
	}
	
	public float minWidth {
		get { return _minWidth; }
		set {_minWidth = value; }
	}
	
	public float preferredHeight {
		get { return _preferredHeight; }
		set {_preferredHeight = value; }
	}
	
	public float preferredWidth {
		get { return _preferredWidth; }
		set {_preferredWidth = value; }
	}

	public int priority;

	public void CalculateLayoutInputHorizontal (){
		minWidth = GetParentRect().height;

	}

	public void CalculateLayoutInputVertical (){
		minHeight = GetParentRect().height * aspectRatio;
	}

	private void CalculateLayout(){

		minHeight = GetParentRect().height * aspectRatio;

		minWidth = GetParentRect().height;
		
		preferredWidth = 0f;
		preferredHeight = 0f;

	}

	private Rect GetParentRect()
	{
		return transform.parent.GetComponent<RectTransform>().rect;
	}

}
