using System.IO;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.Debug;


namespace ElmeNex.Serializers.Data.Serialization.BinaryStream
{
    /// <summary>
    /// Read side of the binary stream serializer. Contexts it creates are ContextReader instances.
    /// </summary>
    public sealed class SerializerReader : SerializerImpl<DataContextReader>
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="SerializerReader"/> class.
        /// </summary>
        public SerializerReader() 
            : base () {
        }

        /// <summary>
        /// Opens the file implementation.
        /// </summary>
        /// <returns>The file implementation.</returns>
        /// <param name="fileName">File name.</param>
        protected override FileStream OpenFile(string fileName) {
            // A missing file surfaces as NoDataException rather than the FileNotFoundException
            // that File.Open would raise.
            if (File.Exists(fileName)) {
                // The file is opened read-only, matching ContextReader's CanRead check.
                return File.Open(fileName, FileMode.Open, FileAccess.Read);
            } else {
                throw new NoDataException("[BinaryStreamSerializerReader] - OpenFile: File does not exists!");
            }
        }

        /// <summary>
        /// Creates the buffer.
        /// </summary>
        /// <returns>The buffer.</returns>
        protected override DataContextReader CreateInstanceImpl(Stream stream, int nestedChilds) {
            return new ContextReader(stream, nestedChilds);
        }

    } /// EOF Class
}
