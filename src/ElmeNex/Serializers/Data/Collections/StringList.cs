using System.Collections.Generic;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Collections;

namespace ElmeNex.Serializers.Data.Collections
{
    /// <summary>
    /// Closed subclass of the generic list so the string element type can carry its own DataClass
    /// tag. The constructors mirror List: empty, copied, or presized.
    /// </summary>
    [DataClass("SDCL", 0u, 0u)]
    public sealed class StringList : DataContainerList<string>
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="StringList"/> class.
        /// </summary>
        public StringList () : base()
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="T:DataContainerList"/> class.
        /// </summary>
        /// <param name="collection">Collection.</param>
        public StringList (IEnumerable<string> collection) : base(collection)
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="T:DataContainerList"/> class.
        /// </summary>
        /// <param name="capacity">Capacity.</param>
        public StringList (int capacity) : base(capacity)
		{
		}
	} /// EOF Class

}
