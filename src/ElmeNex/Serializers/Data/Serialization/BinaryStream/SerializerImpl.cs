using System.Collections.Generic;
using System.IO;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.Data.Serialization.Interfaces;
using ElmeNex.Core.Debug;

namespace ElmeNex.Serializers.Data.Serialization.BinaryStream
{
    /// <summary>
    /// Shared base for the binary reader and writer. It chooses between a supplied stream and a
    /// file under persistentDataPath, then lets the subclass wrap it in a context.
    /// </summary>
    public abstract class SerializerImpl<T> : DataSerializerImpl<T>
                                              where T:IDataContext {

        /// <summary>
        /// The buffer token.
        /// </summary>
        private const string STREAM_TOKEN  = "stream";

        /// <summary>
        /// The filename token.
        /// </summary>
        private const string FILENAME_TOKEN            = "fileName";

        /// <summary>
        /// The filename extension token.
        /// </summary>
        private const string FILENAME_EXTENSION_TOKEN  = "dat";

        /// <summary>
        /// Opens the file implementation.
        /// </summary>
        /// <returns>The file implementation.</returns>
        /// <param name="fileName">File name.</param>
        protected abstract FileStream OpenFile(string fileName);


        /// <summary>
        /// Create the buffer.
        /// </summary>
        /// <returns>The buffer.</returns>
        protected abstract T CreateInstanceImpl(Stream stream, int nestedChilds);

        /// <summary>
        /// Initializes a new instance of the <see cref="SerializerImpl{T}"/> class.
        /// </summary>
        public SerializerImpl(): base() {
            // Every instance gets the same capability set, regardless of whether it reads or
            // writes.
            SetCAPA(new BinaryStreamDataSerializerCapa());
        }

        /// <summary>
        /// Gets the valid create context parameters implementation.
        /// </summary>
        /// <returns>The valid create context parameters implementation.</returns>
        protected override List<string> GetValidCreateContextParametersImpl() {
            var result = new List<string> {
                STREAM_TOKEN,
                FILENAME_TOKEN
            };

            return result;
        }

        /// <summary>
        /// Creates the context implementation.
        /// </summary>
        /// <returns>The context implementation.</returns>
        /// <param name="parameters">Parameters.</param>
        protected override T CreateContextImpl(Dictionary<string, object> parameters, int nestedChilds) {
            Stream buffer;
            object streamValue;

            // A supplied stream takes precedence, and any file name is then ignored. The context
            // built from it closes the stream on Close.
            if (parameters.TryGetValue(STREAM_TOKEN, out streamValue)) {
                // A value that is not a Stream throws InvalidCastException here.
                buffer = (Stream)streamValue;
            } else {
                string fileName = GetFileName(parameters);
                Logger.LogInfo(LogLevel.VERBOSE, "[BinaryStreamDataSerializer] CreateContextImp - About to open file: {0}", fileName);
                buffer = OpenFile(fileName);
            }

            return CreateInstanceImpl(buffer,nestedChilds);
        }

        /// <summary>
        /// Deletes the context implementation.
        /// </summary>
        /// <returns><c>true</c>, if context was deleted, <c>false</c> otherwise.</returns>
        /// <param name="parameters">Parameters.</param>
        protected override bool DeleteContextImpl(Dictionary<string, object> parameters) {
            string fileName = GetFileName(parameters);

            // Deleting is idempotent. A missing file still returns true.
            if (File.Exists(fileName)) {
                Logger.LogInfo(LogLevel.VERBOSE, "[BinaryStreamDataSerializer] DeleteContextImp - About to delete file: {0}", fileName);
                File.Delete(fileName);
            }

            return true;

        }

        /// <summary>
        /// Gets the name of the file.
        /// </summary>
        /// <returns>The file name.</returns>
        /// <param name="parameters">Parameters.</param>
        private string GetFileName(Dictionary<string, object> parameters) {
            object fileName; 
            // An explicit fileName wins. Otherwise the context name gets the "dat" extension, so
            // context "save" becomes "save.dat". Without either parameter, the indexer throws
            // KeyNotFoundException.
            string file = parameters.TryGetValue(FILENAME_TOKEN,
                                                 out fileName) ? fileName as string : string.Format("{0}.{1}", (string)parameters[CONTEXT_TOKEN], FILENAME_EXTENSION_TOKEN);
            // Path.Combine returns the file part unchanged when it is already an absolute path.
            return Path.Combine(UnityEngine.Application.persistentDataPath, file);
        }
    }
}
