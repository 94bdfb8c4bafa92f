using System.Collections.Generic;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Collections;

namespace ElmeNex.Serializers.Data.Collections
{

    /// <summary>
    /// Closed subclass of the generic dictionary so the string-to-int pairing has its own DataClass
    /// tag. The constructors copy, presize, or start empty.
    /// </summary>
    [DataClass("SIDCD", 0u, 0u)]
    public sealed class StringIntegerDictionary : DataContainerDictionary<string, int>
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="StringIntegerDictionary"/> class.
        /// </summary>
        public StringIntegerDictionary () : base()
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="StringIntegerDictionary"/> class.
        /// </summary>
        /// <param name="dictionary">Dictionary.</param>
        public StringIntegerDictionary (IDictionary<string, int> dictionary) : base(dictionary)
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="StringIntegerDictionary"/> class.
        /// </summary>
        /// <param name="capacity">Capacity.</param>
        public StringIntegerDictionary (int capacity) : base(capacity)
		{
		}
	} /// EOF Class

}
