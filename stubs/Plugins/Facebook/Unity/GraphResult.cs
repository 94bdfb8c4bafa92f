// Stands in for the Facebook SDK's Graph API result: the request was sent, answered with the new object's id.
using System.Collections.Generic;

namespace Facebook.Unity
{
	internal class GraphResult : IGraphResult
	{
		public GraphResult(string id)
		{
			ResultDictionary = new Dictionary<string, object> { { "id", id } };
			ResultList = new List<object>();
			RawResult = "{\"id\":\"" + id + "\"}";
		}

		public string Error
		{
			get { return null; }
		}

		public bool Cancelled
		{
			get { return false; }
		}

		public string RawResult { get; private set; }

		public IDictionary<string, object> ResultDictionary { get; private set; }

		public IList<object> ResultList { get; private set; }
	}
}
