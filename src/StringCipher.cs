using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encrypts the side files written by FileUtils and DataUtils: AES-256 in CBC mode, with the key
/// derived from the pass phrase by PBKDF2 over a fresh salt for every text. An encrypted text is
/// the prefix followed by the base64 of salt, IV and cipher bytes.
/// </summary>
public static class StringCipher
{
	private const string PassPhrase = "ElmeNex.SideFiles.v1";
	private const string Prefix = "AES1:";
	private const int SaltSize = 16;
	private const int IvSize = 16;
	private const int KeySize = 32;
	private const int Iterations = 10000;

	public static string Encrypt(string plainText)
	{
		byte[] salt = RandomNumberGenerator.GetBytes(SaltSize);
		byte[] iv = RandomNumberGenerator.GetBytes(IvSize);
		byte[] cipher;
		using (Aes aes = CreateAes(salt))
		{
			cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), iv);
		}

		byte[] packed = new byte[SaltSize + IvSize + cipher.Length];
		Buffer.BlockCopy(salt, 0, packed, 0, SaltSize);
		Buffer.BlockCopy(iv, 0, packed, SaltSize, IvSize);
		Buffer.BlockCopy(cipher, 0, packed, SaltSize + IvSize, cipher.Length);
		return Prefix + Convert.ToBase64String(packed);
	}

	public static string Decrypt(string cipherText)
	{
		byte[] packed = Convert.FromBase64String(cipherText.Substring(Prefix.Length));
		byte[] salt = new byte[SaltSize];
		byte[] iv = new byte[IvSize];
		Buffer.BlockCopy(packed, 0, salt, 0, SaltSize);
		Buffer.BlockCopy(packed, SaltSize, iv, 0, IvSize);
		using (Aes aes = CreateAes(salt))
		{
			byte[] plain = aes.DecryptCbc(new ReadOnlySpan<byte>(packed, SaltSize + IvSize, packed.Length - SaltSize - IvSize), iv);
			return Encoding.UTF8.GetString(plain);
		}
	}

	public static bool IsEncrypted(string text)
	{
		return text.StartsWith(Prefix, StringComparison.Ordinal);
	}

	private static Aes CreateAes(byte[] salt)
	{
		Aes aes = Aes.Create();
		aes.Key = Rfc2898DeriveBytes.Pbkdf2(PassPhrase, salt, Iterations, HashAlgorithmName.SHA256, KeySize);
		return aes;
	}
}
