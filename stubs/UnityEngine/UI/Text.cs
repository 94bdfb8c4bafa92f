// Stands in for UnityEngine.UI.Text: a label; the host prints its text, sizes are measured by a fixed glyph width.
using System;

namespace UnityEngine.UI
{
	public class Text : MaskableGraphic
	{
		const float GlyphWidth = 0.5f;

		public string text = "";
		public int fontSize = 14;
		public bool resizeTextForBestFit;
		public int resizeTextMinSize = 10;
		public int resizeTextMaxSize = 40;
		public HorizontalWrapMode horizontalOverflow;
		public VerticalWrapMode verticalOverflow;

		public float preferredWidth
		{
			get
			{
				int longest = 0;
				foreach (string line in Lines())
				{
					longest = Math.Max(longest, line.Length);
				}
				return longest * fontSize * GlyphWidth;
			}
		}

		public float preferredHeight
		{
			get { return text.Length == 0 ? 0f : Lines().Length * fontSize; }
		}

		string[] Lines()
		{
			return text.Split('\n');
		}
	}
}
