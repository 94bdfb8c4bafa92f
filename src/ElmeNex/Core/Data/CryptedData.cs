using System;
using System.Globalization;
using System.Text;

namespace ElmeNex.Core.Data
{
	/// <summary>
	/// Value kept encoded in memory: its text is xor-ed with a random key that changes on every
	/// write, beside a check of the plain text. A read that fails the check reports a tamper and
	/// gives the default value.
	/// </summary>
	public class CryptedData<T> : ICryptedData
	{
		private static readonly Random s_random = new Random();

		private byte[] m_encoded;
		private byte m_key;
		private int m_check;

		public CryptedData()
		{
			StoredValue = default(T);
		}

		public T StoredValue
		{
			get
			{
				string text = Decode();
				if (text.GetHashCode() != m_check)
				{
					CryptedDataMonitor.ReportTamper();
					return default(T);
				}
				return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
			}
			set
			{
				string text = Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
				m_key = (byte)s_random.Next(1, 256);
				m_encoded = Encoding.UTF8.GetBytes(text);
				for (int i = 0; i < m_encoded.Length; i++)
				{
					m_encoded[i] ^= m_key;
				}
				m_check = text.GetHashCode();
			}
		}

		Type ICryptedData.ValueType
		{
			get { return typeof(T); }
		}

		object ICryptedData.Value
		{
			get { return StoredValue; }
			set { StoredValue = (T)value; }
		}

		private string Decode()
		{
			byte[] plain = new byte[m_encoded.Length];
			for (int i = 0; i < plain.Length; i++)
			{
				plain[i] = (byte)(m_encoded[i] ^ m_key);
			}
			return Encoding.UTF8.GetString(plain);
		}
	}
}
