using System;
using System.IO;
using UnityEngine;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.Data.Serialization.Interfaces;
using ElmeNex.Core.Debug;

namespace ElmeNex.Serializers.Data.Serialization.BinaryStream
{
    /// <summary>
    /// Reads the positional binary format written by ContextWriter. No keys or type tags are
    /// stored, so every key argument is ignored. Values must be read in exactly the order, and with
    /// exactly the types, they were written, or every later read is misaligned.
    /// </summary>
    public class ContextReader : DataContextReader
    {
        /// <summary>
        /// The context owns this stream. CloseImp closes it, so the caller must not reuse it after
        /// Close.
        /// </summary>
        private  Stream        m_buffer   ;
        private readonly BinaryReader  m_reader   ;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContextReader"/> class.
        /// </summary>
        /// <param name="buffer">Buffer.</param>
        public ContextReader(Stream buffer, Int32 nestedChilds) : base(nestedChilds) {
            m_buffer    = buffer;

            // The check runs before the BinaryReader is built, so a write-only stream fails here
            // with InvalidOperationException.
            if (m_buffer.CanRead) {
                m_reader = new BinaryReader(m_buffer);
            } else {
                throw new InvalidOperationException("[BinaryStreamDataContext] - Constructor: Can read from the buffer");
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="ContextReader"/> support random access.
        /// </summary>
        /// <value><c>true</c> if support random access; otherwise, <c>false</c>.</value>
        override public bool SupportRandomAccess {
            // Position is still exposed, but setting it on a non-seekable stream throws
            // NotSupportedException.
            get {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this context is valid.
        /// </summary>
        /// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
        override public bool IsValid {
            get {
                // An empty stream, such as a freshly created file, counts as invalid.
                return m_buffer.Length > 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this context can be closed.
        /// </summary>
        /// <value><c>true</c> if this context can be close; otherwise, <c>false</c>.</value>
        override public bool CanBeClosed {
            get {
                return true;
            }
        }

        /// <summary>
        /// Gets or sets the buffer position for random access writes.(the buffer must support random access)
        /// </summary>
        /// <value>The position.</value>
        override public Int64 Position {
            get {
                return m_buffer.Position;
            }
            set {
                m_buffer.Position = value;
            }
        }

        /// <summary>
        /// Reads the header token implementation.
        /// </summary>
        protected override string ReadHeaderTokenImpl() {
            // The header is a length-prefixed string followed by two 4-byte UInt32 values. These
            // three reads must stay in the same order as the writer's header writes.
            return m_reader.ReadString();
        }

        /// <summary>
        /// Reads the header version implementation.
        /// </summary>
        protected override UInt32 ReadHeaderVersionImpl()  {
            return m_reader.ReadUInt32();
        }

        /// <summary>
        /// Reads master version implementation.
        /// </summary>
        /// <returns>The master version implementation.</returns>
        protected override UInt32 ReadMasterVersionImpl() {
            return m_reader.ReadUInt32();
        }

        /// <summary>
        /// Begins the read implementation.
        /// </summary>
        /// <param name="nameInParent">Name in parent.</param>
        protected override void BeginReadImpl(string nameInParent) {

        }

        /// <summary>
        /// Ends the read implementation.
        /// </summary>
        /// <param name="nameInParent">Name in parent.</param>
        protected override void EndReadImpl(string nameInParent) {

        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        protected override void CloseImp() {
            // BinaryReader.Close also closes the underlying stream, so the second Close meets an
            // already closed stream, which Stream allows.
            m_reader.Close();
            m_buffer.Close();
        }

        /// <summary>
        /// Reads the byte implementation.
        /// </summary>
        /// <returns>The byte.</returns>
        /// <param name="key">Key.</param>
        protected override Byte ReadByteImp(String key) {
            return m_reader.ReadByte();
        }

        /// <summary>
        /// Reads the byte array implementation.
        /// </summary>
        /// <returns>The bytes.</returns>
        /// <param name="key">Key for the array data.</param>
        protected override Byte[] ReadBytesImp(String key) {
            // A 4-byte Int32 count precedes the bytes, so a 3-byte array occupies 7 bytes. A
            // negative count makes ReadBytes throw. If the stream ends early, ReadBytes returns
            // fewer bytes without throwing.
            int count  = m_reader.ReadInt32();
            return m_reader.ReadBytes (count);
        }

        /// <summary>
        /// Reads the S byte implementation.
        /// </summary>
        /// <returns>The S byte.</returns>
        /// <param name="key">Key.</param>
        protected override SByte ReadSByteImp(String key) {
            return m_reader.ReadSByte();
        }

        /// <summary>
        /// Reads the short implementation.
        /// </summary>
        /// <returns>The short.</returns>
        protected override Int16 ReadShortImp(String key) {
            return m_reader.ReadInt16();
        }

        /// <summary>
        /// Reads the U short implementation.
        /// </summary>
        /// <returns>The U short.</returns>
        /// <param name="key">Key.</param>
        protected override UInt16 ReadUShortImp(String key) {
            return m_reader.ReadUInt16();
        }

        /// <summary>
        /// Reads the int implementation.
        /// </summary>
        /// <returns>The int.</returns>
        /// <param name="key">Key.</param>
        protected override Int32 ReadIntImp(String key) {
            return m_reader.ReadInt32();
        }

        /// <summary>
        /// Reads the UI nt implementation.
        /// </summary>
        /// <returns>The UI nt.</returns>
        /// <param name="key">Key.</param>
        protected override UInt32 ReadUIntImp(String key) {
            return m_reader.ReadUInt32();
        }

        /// <summary>
        /// Reads the long implementation.
        /// </summary>
        /// <returns>The long.</returns>
        /// <param name="key">Key.</param>
        protected override Int64 ReadLongImp(String key) {
            return m_reader.ReadInt64();
        }

        /// <summary>
        /// Reads the U longimplementation.
        /// </summary>
        /// <returns>The U longimplementation.</returns>
        /// <param name="key">Key.</param>
        protected override UInt64 ReadULongImp(String key) {
            return m_reader.ReadUInt64();
        }

        /// <summary>
        /// Reads the float implementation.
        /// </summary>
        /// <returns>The float.</returns>
        /// <param name="key">Key.</param>
        protected override float ReadFloatImp(String key) {
            return m_reader.ReadSingle();
        }

        /// <summary>
        /// Reads the double implementation.
        /// </summary>
        /// <returns>The double.</returns>
        /// <param name="key">Key.</param>
        protected override double ReadDoubleImp(String key) {
            return m_reader.ReadDouble();
        }

        /// <summary>
        /// Reads the bool implementation.
        /// </summary>
        /// <returns>The bool.</returns>
        /// <param name="key">Key.</param>
        protected override bool ReadBoolImp(String key) {
            return m_reader.ReadBoolean();
        }

        /// <summary>
        /// Reads the char implementation.
        /// </summary>
        /// <returns>The char.</returns>
        /// <param name="key">Key.</param>
        protected override Char ReadCharImp(String key) {
            // A char is decoded as UTF-8, so it can take more than one byte. It must be paired
            // with the writer's Write(char) using the same encoding.
            return m_reader.ReadChar();
        }

        /// <summary>
        /// Reads the string implementation.
        /// </summary>
        /// <returns>The string.</returns>
        /// <param name="key">Key.</param>
        protected override string ReadStringImp(String key) {
            return m_reader.ReadString();
        }

        /// <summary>
        /// Reads the decimal implementation.
        /// </summary>
        /// <returns>The decimal.</returns>
        /// <param name="key">Key.</param>
        protected override Decimal ReadDecimalImp(String key) {
            // A decimal takes 16 bytes.
            return m_reader.ReadDecimal();
        }

        /// <summary>
        /// Reads the date time implementation.
        /// </summary>
        /// <returns>The date time.</returns>
        /// <param name="key">Key.</param>
        protected override DateTime ReadDateTimeImp(String key) {
            // The 8-byte value from DateTime.ToBinary keeps the Kind. A Local value is converted
            // to the local time zone of the reading machine.
            return DateTime.FromBinary(m_reader.ReadInt64());
        }

    }

    /// <summary>
    /// Writes values back to back with no keys, names or separators. The key arguments are ignored.
    /// ContextReader must mirror this write order exactly.
    /// </summary>
    public class ContextWriter : DataContextWriter
    {
        /// <summary>
        /// The context owns this stream and closes it in CloseImp.
        /// </summary>
        private  Stream        m_buffer   ;
        private readonly BinaryWriter  m_writer   ;

        /// <summary>
        /// Initializes a new instance of the <see cref="ContextWriter"/> class.
        /// </summary>
        /// <param name="buffer">Buffer.</param>
        public ContextWriter(Stream buffer, Int32 nestedChilds) : base(nestedChilds) {
            m_buffer    = buffer;

            // A read-only stream is rejected here, before a BinaryWriter is created.
            if (buffer.CanWrite) {
                m_writer = new BinaryWriter(m_buffer);
            } else {
                throw new InvalidOperationException("[BinaryStreamDataContext] - Constructor: Can write to the buffer");
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="ContextWriter"/> support random access.
        /// </summary>
        /// <value><c>true</c> if support random access; otherwise, <c>false</c>.</value>
        override public bool SupportRandomAccess {
            get {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this context is valid.
        /// </summary>
        /// <value><c>true</c> if this instance is valid; otherwise, <c>false</c>.</value>
        override public bool IsValid {
            get {
                // For a new file, this stays false until bytes reach the stream.
                return m_buffer.Length > 0;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this context can be closed.
        /// </summary>
        /// <value><c>true</c> if this context can be close; otherwise, <c>false</c>.</value>
        override public bool CanBeClosed {
            get {
                return true;
            }
        }

        /// <summary>
        /// Gets or sets the buffer position for random access writes.(the buffer must support random access)
        /// </summary>
        /// <value>The position.</value>
        override public Int64 Position {
            get {
                return m_buffer.Position;
            }
            set {
                m_buffer.Position = value;
            }
        }

        /// <summary>
        /// Flush this instance.
        /// </summary>
        override public void Flush() {
            // Pushes pending bytes into the stream. This is needed before measuring Length or
            // handing the stream on without closing it.
            m_writer.Flush();
        }

        /// <summary>
        /// Writes the header token implementation.
        /// </summary>
        protected override void WriteHeaderTokenImpl(string TOKEN) {
            // BinaryWriter.Write(string) stores a 7-bit encoded length followed by UTF-8 bytes. A
            // 5-char ASCII token therefore takes 6 bytes.
            m_writer.Write(TOKEN);
        }

        /// <summary>
        /// Writes the header version implementation.
        /// </summary>
        protected override void WriteHeaderVersionImpl(UInt32 version) {
            m_writer.Write(version);
        }

        /// <summary>
        /// Writes the master version implementation.
        /// </summary>
        /// <param name="masterVersion">Master version.</param>
        protected override void WriteMasterVersionImpl(UInt32 masterVersion) {
            m_writer.Write(masterVersion);
        }

        /// <summary>
        /// Begins the write implementation.
        /// </summary>
        /// <param name="nameInParent">nameInParent</param>
        protected override void BeginWriteImpl(String nameInParent) {
            
        }

        /// <summary>
        /// Ends the write implementation.
        /// </summary>
        /// <param name="nameInParent">nameInParent</param>
        protected override void EndWriteImpl(String nameInParent) {
            
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        protected override void CloseImp() {
            // Closing the writer flushes it and closes the stream. The second Close is then a
            // no-op on a closed stream.
            m_writer.Close();
            m_buffer.Close();
        }

        /// <summary>
        /// Writes the byte value under the key implementation.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">The value to write.</param>
        protected override void WriteByteImp(String key, Byte value) {
            m_writer.Write(value);
        }

        /// <summary>
        /// Writes the byte array value under the key implementation.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">The value to write.</param>
        protected override void WriteBytesImp(String key, Byte[] value) {
            // The Int32 length goes first so the reader knows how many bytes follow. A null array
            // throws here, before any byte is written.
            m_writer.Write(value.Length);
            m_writer.Write(value);
        }

        /// <summary>
        /// Writes the S byte value under the key implementation.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">The value to write.</param>
        protected override void WriteSByteImp(String key, SByte value) {
            m_writer.Write(value);
        }

        /// <summary>
        /// Writes the short value under the key implementation.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">The value to write.</param>
        protected override void WriteShortImp(String key, Int16 value) {
            m_writer.Write(value);
        }

        /// <summary>
        /// Writes the U short value under the key implementation.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">The value to write.</param>
        protected override void WriteUShortImp(String key, UInt16 value) {
            m_writer.Write(value);
        }

        /// <summary>
        /// Writes the int value under the key implementation.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">The value to write.</param>
        protected override void WriteIntImp(String key, Int32 value) {
            m_writer.Write(value);
        }

        /// <summary>
        /// Writes the UInt value under the key implementation.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">The value to write.</param>
        protected override void WriteUIntImp(String key, UInt32 value) {
            m_writer.Write(value);
        }

        /// <summary>
        /// Writes the long value under the key implementation.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">The value to write.</param>
        protected override void WriteLongImp(String key, Int64 value) {
            m_writer.Write(value);
        }

        /// <summary>
        /// Writes the U long value under the key implementation.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">The value to write.</param>
        protected override void WriteULongImp(String key, UInt64 value) {
            m_writer.Write(value);
        }

        /// <summary>
        /// Writes the float value under the key implementation.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">The value to write.</param>
        protected override void WriteFloatImp(String key, float value) {
            m_writer.Write(value);
        }

        /// <summary>
        /// Writes the double value under the key implementation.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">The value to write.</param>
        protected override void WriteDoubleImp(String key, double value) {
            m_writer.Write(value);
        }

        /// <summary>
        /// Writes the bool value under the key implementation.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">The value to write.</param>
        protected override void WriteBoolImp(String key, bool value) {
            m_writer.Write(value);
        }

        /// <summary>
        /// Writes the char value under the key implementation.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">The value to write.</param>
        protected override void WriteCharImp(String key, Char value) {
            m_writer.Write(value);
        }

        /// <summary>
        /// Writes the string value under the key implementation.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">The value to write.</param>
        protected override void WriteStringImp(String key, String value) {
            // A null string makes BinaryWriter throw ArgumentNullException, so null cannot be
            // stored through this path.
            m_writer.Write(value);
        }

        /// <summary>
        /// Writes the decimal value under the key implementation.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">The value to write.</param>
        protected override void WriteDecimalImp(String key, Decimal value) {
            m_writer.Write(value);
        }

        /// <summary>
        /// Writes the DateTime value under the key implementation.
        /// </summary>
        /// <param name="key">Key.</param>
        /// <param name="value">The value to write.</param>
        protected override void WriteDateTimeImp(String key, DateTime value) {
            // ToBinary packs ticks and Kind into 8 bytes, which ReadDateTimeImp restores with
            // FromBinary.
            m_writer.Write(value.ToBinary());
        }
    }
}
