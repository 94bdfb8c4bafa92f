// Stand-in for UnityEngine.TextAsset: the text of a file under Resources.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string content;

		public TextAsset() : this("")
		{
		}

		public TextAsset(string text)
		{
			content = text;
		}

		public string text
		{
			get { return content; }
		}

		public byte[] bytes
		{
			get { return System.Text.Encoding.UTF8.GetBytes(content); }
		}

		public override string ToString()
		{
			return content;
		}
	}
}
