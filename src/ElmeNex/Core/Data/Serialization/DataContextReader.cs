/*
 * Defines the contract every reading backend implements, where each public read or lifecycle
 * method forwards one-to-one to a protected abstract hook. Callers read the header first (token,
 * then version, then master version), matching DataContextWriter.WriteHeader. After that they read
 * keyed values, opening each nested child, list or dictionary with BeginRead and closing it with
 * EndRead under the same name.
 */
using System;
using ElmeNex.Core.Data.Serialization.Interfaces;

namespace ElmeNex.Core.Data.Serialization
{
	/// <summary>
	/// Read side of a context: the header, then keyed values, with Begin/EndRead around each
	/// nested child. Subclasses fetch the values.
	/// </summary>
	public abstract class DataContextReader : IDataContext
	{
		/// <summary>
		/// Nesting level of the data this context starts at.
		/// </summary>
		public readonly int NestedChilds;

		/// <summary>
		/// DataSerializerImpl.CreateContext builds the root context with 0 here.
		/// </summary>
		protected DataContextReader(int nestedChilds)
		{
			NestedChilds = nestedChilds;
		}

		public abstract bool SupportRandomAccess { get; }

		public abstract bool IsValid { get; }

		public abstract bool CanBeClosed { get; }

		public abstract Int64 Position { get; set; }

		/// <summary>
		/// The three header parts have separate hooks, and callers must read them in this order
		/// before any keyed value.
		/// </summary>
		public string ReadHeaderToken()
		{
			return ReadHeaderTokenImpl();
		}

		public UInt32 ReadHeaderVersion()
		{
			return ReadHeaderVersionImpl();
		}

		public UInt32 ReadMasterVersion()
		{
			return ReadMasterVersionImpl();
		}

		public void BeginRead(string nameInParent)
		{
			BeginReadImpl(nameInParent);
		}

		public void EndRead(string nameInParent)
		{
			EndReadImpl(nameInParent);
		}

		/// <summary>
		/// This is a no-op when CanBeClosed is false, so callers may close any context without
		/// checking first.
		/// </summary>
		public void Close()
		{
			if (CanBeClosed)
			{
				CloseImp();
			}
		}

		/// <summary>
		/// The key names a value inside the current BeginRead scope, and DataSerializerReader
		/// reuses one key for every item of a list or dictionary.
		/// </summary>
		public Byte ReadByte(string key)
		{
			return ReadByteImp(key);
		}

		public Byte[] ReadBytes(string key)
		{
			return ReadBytesImp(key);
		}

		public SByte ReadSByte(string key)
		{
			return ReadSByteImp(key);
		}

		public Int16 ReadShort(string key)
		{
			return ReadShortImp(key);
		}

		public UInt16 ReadUShort(string key)
		{
			return ReadUShortImp(key);
		}

		public Int32 ReadInt(string key)
		{
			return ReadIntImp(key);
		}

		public UInt32 ReadUInt(string key)
		{
			return ReadUIntImp(key);
		}

		public Int64 ReadLong(string key)
		{
			return ReadLongImp(key);
		}

		public UInt64 ReadULong(string key)
		{
			return ReadULongImp(key);
		}

		public float ReadFloat(string key)
		{
			return ReadFloatImp(key);
		}

		public double ReadDouble(string key)
		{
			return ReadDoubleImp(key);
		}

		public bool ReadBool(string key)
		{
			return ReadBoolImp(key);
		}

		public Char ReadChar(string key)
		{
			return ReadCharImp(key);
		}

		public String ReadString(string key)
		{
			return ReadStringImp(key);
		}

		public Decimal ReadDecimal(string key)
		{
			return ReadDecimalImp(key);
		}

		public DateTime ReadDateTime(string key)
		{
			return ReadDateTimeImp(key);
		}

		protected abstract string ReadHeaderTokenImpl();

		protected abstract UInt32 ReadHeaderVersionImpl();

		protected abstract UInt32 ReadMasterVersionImpl();

		protected abstract void BeginReadImpl(string nameInParent);

		protected abstract void EndReadImpl(string nameInParent);

		protected abstract void CloseImp();

		protected abstract Byte ReadByteImp(string key);

		/// <summary>
		/// DataSerializerReader reads a presence bool under the same key before calling this, so a
		/// null array, like a null string for ReadStringImp, never reaches the hook from it.
		/// </summary>
		protected abstract Byte[] ReadBytesImp(string key);

		protected abstract SByte ReadSByteImp(string key);

		protected abstract Int16 ReadShortImp(string key);

		protected abstract UInt16 ReadUShortImp(string key);

		protected abstract Int32 ReadIntImp(string key);

		protected abstract UInt32 ReadUIntImp(string key);

		/// <summary>
		/// Also receives every enum value, which DataSerializerReader reads as a long before
		/// converting it back.
		/// </summary>
		protected abstract Int64 ReadLongImp(string key);

		protected abstract UInt64 ReadULongImp(string key);

		protected abstract float ReadFloatImp(string key);

		protected abstract double ReadDoubleImp(string key);

		protected abstract bool ReadBoolImp(string key);

		protected abstract Char ReadCharImp(string key);

		protected abstract String ReadStringImp(string key);

		protected abstract Decimal ReadDecimalImp(string key);

		protected abstract DateTime ReadDateTimeImp(string key);
	}
}
