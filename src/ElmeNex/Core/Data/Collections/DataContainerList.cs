using System.Collections.Generic;

namespace ElmeNex.Core.Data.Collections
{
	/// <summary>
	/// List saved element by element; closed subclasses carry their own DataClass tag.
	/// </summary>
	public class DataContainerList<T> : List<T>
	{
		public DataContainerList() : base()
		{
		}

		public DataContainerList(IEnumerable<T> collection) : base(collection)
		{
		}

		public DataContainerList(int capacity) : base(capacity)
		{
		}
	}
}
