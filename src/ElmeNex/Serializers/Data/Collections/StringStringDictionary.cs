using System.Collections.Generic;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Collections;

namespace ElmeNex.Serializers.Data.Collections
{

    /// <summary>
    /// Closed subclass of the generic dictionary so the string-to-string pairing has its own
    /// DataClass tag. The constructors copy, presize, or start empty.
    /// </summary>
    [DataClass("SSDCD", 0u, 0u)]
    public sealed class StringStringDictionary : DataContainerDictionary<string, string>
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="StringStringDictionary"/> class.
        /// </summary>
        public StringStringDictionary () : base()
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="StringStringDictionary"/> class.
        /// </summary>
        /// <param name="dictionary">Dictionary.</param>
        public StringStringDictionary (IDictionary<string, string> dictionary) : base(dictionary)
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="StringStringDictionary"/> class.
        /// </summary>
        /// <param name="capacity">Capacity.</param>
        public StringStringDictionary (int capacity) : base(capacity)
		{
		}
	} /// EOF Class

}
