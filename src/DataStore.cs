using System.Collections.Generic;
using System.IO;
using System.Linq;
using ElmeNex.Core.Data;
using ElmeNex.Core.Data.Serialization;
using ElmeNex.Core.Data.Serialization.Chain;
using ElmeNex.Serializers.Data.Chain;
using ElmeNex.Serializers.Data.Serialization.BinaryStream;

/// <summary>
/// Reads a container from a text file, such as the config server's ServerDataSave. The text is
/// what the save chain makes of the container's binary data: the base64 of the bytes the binary
/// stream serializer writes. Lines starting with # are comments. Text that is not such data
/// throws.
/// </summary>
public class DataStore<T> where T : DataContainer, new()
{
	private readonly SerializationChain chain = new SerializationChain(new Base64SerializationLink());

	public T RetrieveDirecltyFormTextFile(string text)
	{
		byte[] bytes;
		if (!chain.Deserialize(LinkData(Base64Of(text)), out bytes))
		{
			throw new InvalidDataException("[DataStore] - RetrieveDirecltyFormTextFile: the chain refused the text");
		}

		T container = new T();
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters["stream"] = new MemoryStream(bytes);
		DataContextReader data = new SerializerReader().CreateContext(typeof(T).Name, parameters);
		new DataSerializerReader(data, typeof(T).Name).Read(container);
		data.Close();
		return container;
	}

	private static string Base64Of(string text)
	{
		return string.Concat(text.Split('\n').Select(line => line.Trim()).Where(line => !line.StartsWith("#")));
	}

	/// <summary>
	/// The text as the base64 link stores it: one length-prefixed string.
	/// </summary>
	private static byte[] LinkData(string text)
	{
		MemoryStream stream = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		writer.Write(text);
		writer.Flush();
		return stream.ToArray();
	}
}
