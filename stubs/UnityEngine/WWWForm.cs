// Stand-in for UnityEngine.WWWForm: form fields and files to post.
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		readonly List<(string field, byte[] contents, string fileName)> files = new List<(string, byte[], string)>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public void AddBinaryData(string fieldName, byte[] contents, string fileName)
		{
			files.Add((fieldName, contents, fileName));
		}

		internal HttpContent Content()
		{
			// Multipart even without files, unlike Unity, which url-encodes forms holding only
			// text fields.
			var content = new MultipartFormDataContent();
			foreach (var field in fields)
				content.Add(new StringContent(field.Value, Encoding.UTF8), field.Key);
			foreach (var file in files)
				content.Add(new ByteArrayContent(file.contents), file.field, file.fileName);
			return content;
		}
	}
}
