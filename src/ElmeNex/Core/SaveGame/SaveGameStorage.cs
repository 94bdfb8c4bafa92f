using System.Collections.Generic;
using System.IO;
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.Data.Serialization.Chain;
using ElmeNex.Serializers.Data.Chain;
using ElmeNex.Serializers.Data.Serialization.BinaryStream;

namespace ElmeNex.Core.SaveGame
{
	/// <summary>
	/// Saves containers as files named after their context under persistentDataPath. The
	/// container is written to memory by the binary stream serializer, passed through the chain,
	/// and the result stored in the file as one block of bytes.
	/// </summary>
	public class SaveGameStorage
	{
		private readonly SerializerWriter m_writer = new SerializerWriter();
		private readonly SerializerReader m_reader = new SerializerReader();
		private readonly SerializationChain m_chain = new SerializationChain(new Base64SerializationLink());

		public void Save(DataContainer container, string context)
		{
			MemoryStream memory = new MemoryStream();
			DataContextWriter data = m_writer.CreateContext(context, Stream(memory));
			new DataSerializerWriter(data, context).Write(container);
			data.Close();

			byte[] stored;
			if (!m_chain.Serialize(memory.ToArray(), out stored))
			{
				throw new IOException("[SaveGameStorage] - Save: the chain refused " + context);
			}

			DataContextWriter file = m_writer.CreateContext(context, new Dictionary<string, object>());
			file.WriteBytes(context, stored);
			file.Close();
		}

		/// <summary>
		/// Fills the container from its file. A missing or empty file throws NoDataException; a
		/// damaged one throws the error met while reading it.
		/// </summary>
		public void Load(DataContainer container, string context)
		{
			byte[] stored;
			DataContextReader file = m_reader.CreateContext(context, new Dictionary<string, object>());
			try
			{
				if (!file.IsValid)
				{
					throw new NoDataException("[SaveGameStorage] - Load: " + context + " is empty");
				}
				stored = file.ReadBytes(context);
			}
			finally
			{
				file.Close();
			}

			byte[] bytes;
			if (!m_chain.Deserialize(stored, out bytes))
			{
				throw new InvalidDataException("[SaveGameStorage] - Load: the chain refused " + context);
			}

			DataContextReader data = m_reader.CreateContext(context, Stream(new MemoryStream(bytes)));
			new DataSerializerReader(data, context).Read(container);
			data.Close();
		}

		public void Delete(string context)
		{
			m_writer.DeleteContext(context);
		}

		private static Dictionary<string, object> Stream(Stream stream)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters["stream"] = stream;
			return parameters;
		}
	}
}
