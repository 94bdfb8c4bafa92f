using System.Collections.Generic;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Collections;

namespace ElmeNex.Serializers.Data.Collections
{
    /// <summary>
    /// Closed subclass of the generic list so the int element type can carry its own DataClass tag.
    /// The constructors mirror List: empty, copied, or presized.
    /// </summary>
    [DataClass("IDCL", 0u, 0u)]
    public sealed class IntegerList : DataContainerList<int> {

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegerList"/> class.
        /// </summary>
        public IntegerList () : base()
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="T:DataContainerList"/> class.
        /// </summary>
        /// <param name="collection">Collection.</param>
        public IntegerList(IEnumerable<int> collection) : base(collection)
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="T:DataContainerList"/> class.
        /// </summary>
        /// <param name="capacity">Capacity.</param>
        public IntegerList(int capacity) : base(capacity)
		{
		}

	} /// EOF Class

}
