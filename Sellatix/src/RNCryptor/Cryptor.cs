using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace RNCryptor
{
	/// <summary>
	/// Settings and steps shared by Encryptor and Decryptor. A message is the header (version byte,
	/// options byte, 8-byte key salt, 8-byte HMAC salt, 16-byte IV), then the ciphertext, then the
	/// HMAC of header and ciphertext. The cipher key and the HMAC key are 32 bytes each, derived
	/// from the password and their own salt with PBKDF2-SHA1 at 10000 iterations.
	/// </summary>
	public abstract class Cryptor
	{
		private const int pbkdf2Iterations = 10000;
		private const int keyLength = 32;

		protected AesMode aesMode;
		protected Options options;
		protected HmacAlgorithm hmacAlgorithm;

		protected Encoding TextEncoding { get; } = Encoding.UTF8;

		/// <summary>
		/// V0: AES-CTR without padding (options 1), HMAC-SHA1. V1 to V3: AES-CBC with PKCS7
		/// padding (options 0), HMAC-SHA256.
		/// </summary>
		protected void configureSettings(Schema schemaVersion)
		{
			switch (schemaVersion)
			{
				case Schema.V0:
					aesMode = AesMode.CTR;
					options = Options.V1;
					hmacAlgorithm = HmacAlgorithm.SHA1;
					break;
				case Schema.V1:
				case Schema.V2:
				case Schema.V3:
					aesMode = AesMode.CBC;
					options = Options.V0;
					hmacAlgorithm = HmacAlgorithm.SHA256;
					break;
				default:
					throw new ArgumentOutOfRangeException("schemaVersion", schemaVersion, "Unsupported RNCryptor schema");
			}
		}

		protected byte[] generateKey(byte[] salt, string password)
		{
			using (var pbkdf2 = new Rfc2898DeriveBytes(TextEncoding.GetBytes(password), salt, pbkdf2Iterations))
			{
				return pbkdf2.GetBytes(keyLength);
			}
		}

		/// <summary>
		/// AES in counter mode: each 16-byte block is XORed with the AES encryption of the counter,
		/// which starts at the IV and is incremented as a little-endian number (byte 0 lowest). The
		/// same call decrypts.
		/// </summary>
		protected byte[] encryptAesCtrLittleEndianNoPadding(byte[] plaintext, byte[] key, byte[] iv)
		{
			var output = new byte[plaintext.Length];
			var counter = (byte[])iv.Clone();
			var keystream = new byte[16];

			using (var aes = Aes.Create())
			{
				aes.Mode = CipherMode.ECB;
				aes.Padding = PaddingMode.None;
				aes.Key = key;
				using (var transform = aes.CreateEncryptor())
				{
					for (int offset = 0; offset < plaintext.Length; offset += 16)
					{
						transform.TransformBlock(counter, 0, 16, keystream, 0);
						for (int i = 0; i < 16 && offset + i < plaintext.Length; i++)
						{
							output[offset + i] = (byte)(plaintext[offset + i] ^ keystream[i]);
						}
						for (int i = 0; i < counter.Length; i++)
						{
							if (++counter[i] != 0)
							{
								break;
							}
						}
					}
				}
			}
			return output;
		}

		/// <summary>
		/// Signs header and ciphertext. The HMAC key comes from payload.hmacSalt, so it differs from
		/// the cipher key.
		/// </summary>
		protected byte[] generateHmac(PayloadComponents payload, string password)
		{
			var data = assembleHeader(payload).Concat(payload.ciphertext).ToArray();

			var hmacKey = generateKey(payload.hmacSalt, password);
			using (HMAC hmac = hmacAlgorithm == HmacAlgorithm.SHA1
				? (HMAC)new HMACSHA1(hmacKey)
				: new HMACSHA256(hmacKey))
			{
				return hmac.ComputeHash(data);
			}
		}

		protected byte[] assembleHeader(PayloadComponents payload)
		{
			return payload.schema
				.Concat(payload.options)
				.Concat(payload.salt)
				.Concat(payload.hmacSalt)
				.Concat(payload.iv)
				.ToArray();
		}
	}
}
