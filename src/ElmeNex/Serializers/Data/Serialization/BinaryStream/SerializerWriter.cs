using System.IO;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.Data.Serialization.Interfaces;


namespace ElmeNex.Serializers.Data.Serialization.BinaryStream
{
    /// <summary>
    /// Write side of the binary stream serializer. Contexts it creates are ContextWriter instances.
    /// </summary>
    public sealed class SerializerWriter : SerializerImpl<DataContextWriter>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SerializerWriter"/> class.
        /// </summary>
        public SerializerWriter() 
            : base () {
        }

        /// <summary>
        /// Opens the file implementation.
        /// </summary>
        /// <returns>The file implementation.</returns>
        /// <param name="fileName">File name.</param>
        protected override FileStream OpenFile(string fileName) {
            // An existing file is truncated so no bytes from an older, longer save remain after
            // the new data. A missing file is created.
            return File.Open(fileName, (File.Exists(fileName)) ? FileMode.Truncate : FileMode.Create, FileAccess.Write);
        }

        /// <summary>
        /// Creates the buffer.
        /// </summary>
        /// <returns>The buffer.</returns>
        protected override DataContextWriter CreateInstanceImpl(Stream stream, int nestedChilds) {
            return new ContextWriter(stream, nestedChilds);
        }

    } /// EOF Class
}
