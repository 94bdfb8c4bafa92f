using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Localize the component's text.
/// </summary>
[RequireComponent( typeof( Text))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Localize")]
public class NGUIToUGUITranslate : MonoBehaviour
{
	public string key;

	private bool mStarted = false;
	
	/// <summary>
	/// Localize the text on start.
	/// </summary>
	void OnEnable ()
	{ 
		// Start localizes the first time; this refreshes the text only on later re-enables.
		if (this.mStarted) this.OnLocalize();
	}

	/// <summary>
	/// Localize the text on start.
	/// </summary>
	void Start ()
	{ 
		this.mStarted = true;
		this.OnLocalize();
	}

	/// <summary>
	/// Localization logic. Sets the text on this label to be the localized version.
	/// </summary>
	void OnLocalize ()
	{
		//localize the key variable
		if (string.IsNullOrEmpty(this.key))
		{
			//if it isn't given take the component's current text
			Text lbl = GetComponent<Text>();
			// With no key set, the label's current text is used as the key, so that text must
			// match an entry in the localization table.
			if (lbl != null) this.key = lbl.text;
		}
		
		if (!string.IsNullOrEmpty(this.key))
		{
			//get the translation
			this.value = Localization.Get(this.key);
		}
	}

	/// <summary>
	/// Changes the key.
	/// </summary>
	/// <param name="newKey">New key.</param>
	public void ChangeKey(string newKey)
	{
		this.key = newKey;
		this.OnLocalize();
	}

	/// <summary>
	/// Gets or sets the text on the linked label. You should not attempt to directly set the text on the
	/// label - don't even reference it, as this component can be dynamically added to some other game object.
	/// Treat this component as a simple means for passing the data to the label.
	/// </summary>
	public string value
	{
		set
		{
			// Empty or null translations are ignored, and the label keeps its previous text.
			if (!string.IsNullOrEmpty(value))
			{
				Text lbl = GetComponent<Text>();
				
				if (lbl != null)
				{
					lbl.text = value;
				}
			}
		}
	}
}
