/*
 * Decrypts a Base64 message into a UTF-8 string. The schema byte selects the cipher mode and the
 * HMAC size. The bytes are split into header fields, ciphertext and HMAC, and the HMAC is checked
 * before the cipher key is derived and the data is decrypted.
 */
using System;
using System.Linq;
using System.Security.Cryptography;

namespace RNCryptor
{
	/// <summary>
	/// Undoes Encryptor.Encrypt for every schema it writes; the schema is read from the first byte.
	/// </summary>
	public class Decryptor : Cryptor
	{
		/// <summary>
		/// 1 schema + 1 options + 8 key salt + 8 HMAC salt + 16 IV bytes.
		/// </summary>
		private const int headerLength = 34;

		/// <summary>
		/// Throws CryptographicException when the HMAC does not match, which is what a wrong
		/// password or altered data gives.
		/// </summary>
		public string Decrypt(string encryptedBase64, string password)
		{
			var data = Convert.FromBase64String(encryptedBase64);

			// An unknown schema byte makes configureSettings throw ArgumentOutOfRangeException.
			configureSettings((Schema)data[0]);
			var hmacLength = hmacAlgorithm == HmacAlgorithm.SHA1 ? 20 : 32;

			PayloadComponents payload = default(PayloadComponents);
			payload.schema = data.Take(1).ToArray();
			payload.options = data.Skip(1).Take(1).ToArray();
			payload.salt = data.Skip(2).Take(8).ToArray();
			payload.hmacSalt = data.Skip(10).Take(8).ToArray();
			payload.iv = data.Skip(18).Take(16).ToArray();
			payload.headerLength = headerLength;
			// Example: a 100-byte SHA256 message has 100 - 34 - 32 = 34 bytes of ciphertext.
			payload.ciphertext = data.Skip(headerLength).Take(data.Length - headerLength - hmacLength).ToArray();
			payload.hmac = data.Skip(headerLength + payload.ciphertext.Length).ToArray();

			var expected = generateHmac(payload, password);
			// XORing the lengths makes any length mismatch fail. The loop never stops early, so
			// the time taken does not depend on where the first differing byte is.
			var difference = expected.Length ^ payload.hmac.Length;
			for (int i = 0; i < expected.Length && i < payload.hmac.Length; i++)
			{
				difference |= expected[i] ^ payload.hmac[i];
			}
			if (difference != 0)
			{
				throw new CryptographicException("RNCryptor HMAC mismatch");
			}

			var key = generateKey(payload.salt, password);
			byte[] plaintext;
			if (aesMode == AesMode.CTR)
			{
				// In counter mode the same keystream step both encrypts and decrypts.
				plaintext = encryptAesCtrLittleEndianNoPadding(payload.ciphertext, key, payload.iv);
			}
			else
			{
				plaintext = decryptAesCbcPkcs7(payload.ciphertext, key, payload.iv);
			}
			return TextEncoding.GetString(plaintext);
		}

		private byte[] decryptAesCbcPkcs7(byte[] ciphertext, byte[] key, byte[] iv)
		{
			using (var aes = Aes.Create())
			{
				aes.Mode = CipherMode.CBC;
				aes.Padding = PaddingMode.PKCS7;
				using (var transform = aes.CreateDecryptor(key, iv))
				{
					return transform.TransformFinalBlock(ciphertext, 0, ciphertext.Length);
				}
			}
		}
	}
}
