using System.Collections.Generic;

namespace ElmeNex.Core.Data.Collections
{
	/// <summary>
	/// Dictionary saved pair by pair; closed subclasses carry their own DataClass tag.
	/// </summary>
	public class DataContainerDictionary<TKey, TValue> : Dictionary<TKey, TValue>
	{
		public DataContainerDictionary() : base()
		{
		}

		public DataContainerDictionary(IDictionary<TKey, TValue> dictionary) : base(dictionary)
		{
		}

		public DataContainerDictionary(int capacity) : base(capacity)
		{
		}
	}
}
