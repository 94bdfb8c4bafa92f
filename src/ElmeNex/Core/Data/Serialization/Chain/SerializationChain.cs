using System.Collections.Generic;
using System.Linq;

namespace ElmeNex.Core.Data.Serialization.Chain
{
	/// <summary>
	/// The links saved bytes pass through, in the order compression, cryptography, text encoding;
	/// loading runs them backwards. A link that fails stops the chain.
	/// </summary>
	public class SerializationChain
	{
		private readonly List<SerializationLink> m_links;

		public SerializationChain(params SerializationLink[] links)
		{
			m_links = links.OrderBy(Stage).ToList();
		}

		public bool Serialize(byte[] inData, out byte[] outData)
		{
			outData = inData;
			foreach (SerializationLink link in m_links)
			{
				link.PrepareToSave();
				if (!link.Serialize(outData, out outData))
				{
					return false;
				}
			}
			return true;
		}

		public bool Deserialize(byte[] inData, out byte[] outData)
		{
			outData = inData;
			for (int i = m_links.Count - 1; i >= 0; i--)
			{
				if (!m_links[i].Deserialize(outData, out outData))
				{
					return false;
				}
			}
			return true;
		}

		private static int Stage(SerializationLink link)
		{
			if (link.UseInCompression)
			{
				return 0;
			}
			if (link.UseInCryptography)
			{
				return 1;
			}
			return link.UseInBase64Enconde ? 2 : 3;
		}
	}
}
