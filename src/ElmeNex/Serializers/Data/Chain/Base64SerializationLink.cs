using System;
using System.IO;
using ElmeNex.Core.Data.Attributes;
using ElmeNex.Core.Data.Serialization.Chain;

namespace ElmeNex.Serializers.Data.Chain
{	
    /// <summary>
    /// Chain link that turns bytes into base64 text stored as a single length-prefixed string. It
    /// neither compresses nor encrypts.
    /// </summary>
    [DataClass("SLB64", 0u, 0u)]
    public sealed class Base64SerializationLink : SerializationLink
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Base64SerializationLink"/> class.
        /// </summary>
        public Base64SerializationLink()
        {
        }

        /// <summary>
        /// Gets a value indicating whether this link has a base 64 encoding implementation
        /// </summary>
        /// <value><c>true</c> if this link use encode base 64.</value>
        override public bool UseInBase64Enconde {
            get {
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this link has a compression implementation
        /// </summary>
        /// <value><c>true</c> if this link has compression.</value>
        override public bool UseInCompression {
            get {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this link has a cryptography implementation
        /// </summary>
        /// <value><c>true</c> if this link has cryptography.</value>
        override public bool UseInCryptography {
            get {
                return false;
            }
        }

        /// <summary>
        /// Prepares to save.
        /// </summary>
        override public void PrepareToSave() {
            // nothing to do
        }

        /// <summary>
        /// Deserializes the implementation.
        /// </summary>
        /// <returns><c>true</c>, if implementation deserializeed, <c>false</c> otherwise.</returns>
        /// <param name="inData"></param>
        /// <param name="outData"></param>
        protected override bool DeserializeImp(byte[] inData, out byte[] outData) {
            // Expects exactly one BinaryWriter string as produced by SerializeImp. Any bytes after
            // it are ignored.
            MemoryStream stream = new MemoryStream(inData);
            BinaryReader reader = new BinaryReader(stream);

            string base64   = reader.ReadString();

            // Text that is not valid base64 throws FormatException. The method never returns
            // false.
            outData = Convert.FromBase64String(base64);
            return true;
        }

        /// <summary>
        /// Serializes the implementation.
        /// </summary>
        /// <returns><c>true</c>, if implementation serialize, <c>false</c> otherwise.</returns>
        /// <param name="inData"></param>
        /// <param name="outData"></param>
        protected override bool SerializeImp(byte[] inData, out byte[] outData) {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);

            // Every 3 input bytes become 4 base64 chars, so 3 bytes give "xxxx", plus a 1-byte
            // length prefix, for 5 output bytes.
            string base64   = Convert.ToBase64String(inData);

            writer.Write(base64);

            // Rewinds so the reader below copies the stream from its first byte.
            stream.Position = 0;
            stream.Flush();

            BinaryReader reader = new BinaryReader(stream);
            // Copies the whole stream. MemoryStream length always fits in an int.
            outData = reader.ReadBytes((int)stream.Length);

            return true;
        }
    }
}
