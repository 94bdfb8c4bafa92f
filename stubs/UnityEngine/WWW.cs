// Stand-in for UnityEngine.WWW: GET (or POST with a form) of file:// and http:// URLs.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task<byte[]> request;
		byte[] content;
		string failure;

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			var uri = new Uri(url);
			if (uri.IsFile)
				ReadFile(uri.IsUnc ? Path.Combine(AppContext.BaseDirectory, uri.Host + uri.AbsolutePath) : uri.LocalPath);
			else
				request = Fetch(uri, form);
		}

		void ReadFile(string path)
		{
			if (File.Exists(path))
				content = File.ReadAllBytes(path);
			else
				failure = "Couldn't open file " + path;
		}

		static async Task<byte[]> Fetch(Uri uri, WWWForm form)
		{
			using (var response = form == null ? await client.GetAsync(uri) : await client.PostAsync(uri, form.Content()))
			{
				// A non-success status faults the task, so error holds the exception message and
				// bytes is empty, whereas Unity's WWW keeps the response body.
				response.EnsureSuccessStatusCode();
				return await response.Content.ReadAsByteArrayAsync();
			}
		}

		public bool isDone
		{
			get { return request == null || request.IsCompleted; }
		}

		public override bool keepWaiting
		{
			get { return !isDone; }
		}

		public string error
		{
			get
			{
				if (request != null && request.IsFaulted)
					return request.Exception.GetBaseException().Message;
				return failure;
			}
		}

		public byte[] bytes
		{
			get
			{
				if (request != null)
					return request.IsCompletedSuccessfully ? request.Result : new byte[0];
				return content ?? new byte[0];
			}
		}

		public string text
		{
			get { return isDone ? Encoding.UTF8.GetString(bytes) : ""; }
		}
	}
}
