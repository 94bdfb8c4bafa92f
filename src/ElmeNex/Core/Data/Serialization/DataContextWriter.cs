/*
 * Defines the contract every writing backend implements: each public write, BeginWrite, EndWrite
 * and Close call forwards to a protected abstract hook, while Flush is left to the backend.
 * WriteHeader is the only method that drives several hooks, and it uses the order
 * DataContextReader reads them back in. DataSerializerWriter writes the header once, then keyed
 * values bracketed by BeginWrite and EndWrite, and calls Flush once at the end.
 */
using System;
using ElmeNex.Core.Data.Serialization.Interfaces;

namespace ElmeNex.Core.Data.Serialization
{
	/// <summary>
	/// Write side of a context: a header, then keyed values, with Begin/EndWrite around each
	/// nested child. Subclasses store the values.
	/// </summary>
	public abstract class DataContextWriter : IDataContext
	{
		/// <summary>
		/// Nesting level of the data this context starts at.
		/// </summary>
		public readonly int NestedChilds;

		/// <summary>
		/// 0 marks a root context, which is the value DataSerializerImpl.CreateContext passes.
		/// </summary>
		protected DataContextWriter(int nestedChilds)
		{
			NestedChilds = nestedChilds;
		}

		public abstract bool SupportRandomAccess { get; }

		public abstract bool IsValid { get; }

		public abstract bool CanBeClosed { get; }

		public abstract Int64 Position { get; set; }

		/// <summary>
		/// DataSerializerWriter calls this once, after the whole container has been written.
		/// </summary>
		public abstract void Flush();

		/// <summary>
		/// Writes the token, then the version, then the master version, and the three header reads
		/// of DataContextReader must follow this order.
		/// </summary>
		public void WriteHeader(string token, UInt32 version, UInt32 masterVersion)
		{
			WriteHeaderTokenImpl(token);
			WriteHeaderVersionImpl(version);
			WriteMasterVersionImpl(masterVersion);
		}

		public void BeginWrite(string nameInParent)
		{
			BeginWriteImpl(nameInParent);
		}

		public void EndWrite(string nameInParent)
		{
			EndWriteImpl(nameInParent);
		}

		/// <summary>
		/// Does nothing when CanBeClosed is false, so callers need not test CanBeClosed first.
		/// </summary>
		public void Close()
		{
			if (CanBeClosed)
			{
				CloseImp();
			}
		}

		/// <summary>
		/// Keys repeat, because every item of a list or dictionary is written under the list's own
		/// key, so a backend cannot treat keys as unique.
		/// </summary>
		public void WriteByte(string key, Byte value)
		{
			WriteByteImp(key, value);
		}

		public void WriteBytes(string key, Byte[] value)
		{
			WriteBytesImp(key, value);
		}

		public void WriteSByte(string key, SByte value)
		{
			WriteSByteImp(key, value);
		}

		public void WriteShort(string key, Int16 value)
		{
			WriteShortImp(key, value);
		}

		public void WriteUShort(string key, UInt16 value)
		{
			WriteUShortImp(key, value);
		}

		public void WriteInt(string key, Int32 value)
		{
			WriteIntImp(key, value);
		}

		public void WriteUInt(string key, UInt32 value)
		{
			WriteUIntImp(key, value);
		}

		public void WriteLong(string key, Int64 value)
		{
			WriteLongImp(key, value);
		}

		public void WriteULong(string key, UInt64 value)
		{
			WriteULongImp(key, value);
		}

		public void WriteFloat(string key, float value)
		{
			WriteFloatImp(key, value);
		}

		public void WriteDouble(string key, double value)
		{
			WriteDoubleImp(key, value);
		}

		public void WriteBool(string key, bool value)
		{
			WriteBoolImp(key, value);
		}

		public void WriteChar(string key, Char value)
		{
			WriteCharImp(key, value);
		}

		public void WriteString(string key, String value)
		{
			WriteStringImp(key, value);
		}

		public void WriteDecimal(string key, Decimal value)
		{
			WriteDecimalImp(key, value);
		}

		public void WriteDateTime(string key, DateTime value)
		{
			WriteDateTimeImp(key, value);
		}

		/// <summary>
		/// TOKEN is the DataClass token that DataSerializerReader later compares against the
		/// container's own token.
		/// </summary>
		protected abstract void WriteHeaderTokenImpl(string TOKEN);

		protected abstract void WriteHeaderVersionImpl(UInt32 version);

		protected abstract void WriteMasterVersionImpl(UInt32 masterVersion);

		protected abstract void BeginWriteImpl(string nameInParent);

		protected abstract void EndWriteImpl(string nameInParent);

		protected abstract void CloseImp();

		protected abstract void WriteByteImp(string key, Byte value);

		/// <summary>
		/// For a null array or string, DataSerializerWriter writes a false presence flag instead of
		/// calling these hooks, so they never receive null from it.
		/// </summary>
		protected abstract void WriteBytesImp(string key, Byte[] value);

		protected abstract void WriteSByteImp(string key, SByte value);

		protected abstract void WriteShortImp(string key, Int16 value);

		protected abstract void WriteUShortImp(string key, UInt16 value);

		protected abstract void WriteIntImp(string key, Int32 value);

		protected abstract void WriteUIntImp(string key, UInt32 value);

		/// <summary>
		/// Enum values also arrive here, widened to long by DataSerializerWriter.
		/// </summary>
		protected abstract void WriteLongImp(string key, Int64 value);

		protected abstract void WriteULongImp(string key, UInt64 value);

		protected abstract void WriteFloatImp(string key, float value);

		protected abstract void WriteDoubleImp(string key, double value);

		protected abstract void WriteBoolImp(string key, bool value);

		protected abstract void WriteCharImp(string key, Char value);

		protected abstract void WriteStringImp(string key, String value);

		protected abstract void WriteDecimalImp(string key, Decimal value);

		protected abstract void WriteDateTimeImp(string key, DateTime value);
	}
}
