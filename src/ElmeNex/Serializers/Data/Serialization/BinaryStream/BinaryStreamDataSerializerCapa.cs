using ElmeNex.Core.Data.Serialization;

namespace ElmeNex.Serializers.Data.Serialization.BinaryStream
{
    /// <summary>
    /// Capability set attached to both the binary stream reader and the binary stream writer.
    /// </summary>
    public sealed class BinaryStreamDataSerializerCapa : DataSerializerCapa
    {    

        /// <summary>
        /// Initializes a new instance of the <see cref="BinaryStreamDataSerializerCapa"/> class.
        /// </summary>
        public BinaryStreamDataSerializerCapa() : base(false,true) {
        }

	} /// EOF Class

}
