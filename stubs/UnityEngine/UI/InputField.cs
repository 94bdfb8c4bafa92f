// Stands in for UnityEngine.UI.InputField: the host types a text into it, which ends the edit.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class InputField : Selectable
	{
		public class SubmitEvent : UnityEvent<string>
		{
		}

		public string text = "";
		public int characterLimit;
		public SubmitEvent onEndEdit = new SubmitEvent();

		public void Type(string value)
		{
			if (!CanBeUsed())
			{
				return;
			}
			text = characterLimit > 0 && value.Length > characterLimit ? value.Substring(0, characterLimit) : value;
			onEndEdit.Invoke(text);
		}
	}
}
