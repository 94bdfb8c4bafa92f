namespace ElmeNex.Core.Data.Serialization.Chain
{
	/// <summary>
	/// One step that saved bytes go through on their way to storage (compression, cryptography or
	/// text encoding), and back through on load.
	/// </summary>
	public abstract class SerializationLink
	{
		protected SerializationLink()
		{
		}

		public abstract bool UseInBase64Enconde { get; }

		public abstract bool UseInCompression { get; }

		public abstract bool UseInCryptography { get; }

		/// <summary>
		/// Called once before each save passes through the link.
		/// </summary>
		public abstract void PrepareToSave();

		public bool Serialize(byte[] inData, out byte[] outData)
		{
			return SerializeImp(inData, out outData);
		}

		public bool Deserialize(byte[] inData, out byte[] outData)
		{
			return DeserializeImp(inData, out outData);
		}

		protected abstract bool SerializeImp(byte[] inData, out byte[] outData);

		protected abstract bool DeserializeImp(byte[] inData, out byte[] outData);
	}
}
