/*
 * Encrypts text for support mails: AES-256 with a key made by SHA-256 from the given key text
 * (which may be empty) and a fresh random IV, written as Base64 of the IV followed by the
 * cipher text.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Welrinor
{
	/// <summary>
	/// Welrinor crypter.
	/// </summary>
	public static class WelrinorCrypter
	{
		/// <summary>
		/// Returns the encrypted text as Base64.
		/// </summary>
		public static string Encrypt(string text, string key)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key ?? string.Empty));
				aes.GenerateIV();

				byte[] plain = Encoding.UTF8.GetBytes(text ?? string.Empty);
				byte[] cipher = aes.EncryptCbc(plain, aes.IV);

				byte[] result = new byte[aes.IV.Length + cipher.Length];
				Buffer.BlockCopy(aes.IV, 0, result, 0, aes.IV.Length);
				Buffer.BlockCopy(cipher, 0, result, aes.IV.Length, cipher.Length);
				return Convert.ToBase64String(result);
			}
		}
	}
}
