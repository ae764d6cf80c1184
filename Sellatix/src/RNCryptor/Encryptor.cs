/*
 * Encrypts a string with a password into a Base64 message made of header, ciphertext and HMAC.
 * Encrypt first applies the settings for the requested schema version. It then draws fresh salts
 * and an IV, derives the key, encrypts in CTR or CBC mode according to those settings, and
 * authenticates the result. Key derivation, HMAC, header layout and CTR encryption come from the
 * inherited Cryptor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace RNCryptor
{
	public class Encryptor : Cryptor
	{
		private Schema defaultSchemaVersion = Schema.V2;

		public string Encrypt(string plaintext, string password)
		{

			return Encrypt(plaintext, password, defaultSchemaVersion);
		}

		public string Encrypt(string plaintext, string password, Schema schemaVersion)
		{
			// Runs before options and aesMode are read below, so the header byte and the cipher
			// choice follow the requested schema.
			configureSettings(schemaVersion);

			var ptData = TextEncoding.GetBytes(plaintext);
			PayloadComponents payload = default(PayloadComponents);
			payload.schema = new byte[] { (byte)schemaVersion };
			payload.options = new byte[] { (byte)options };
			// Two 8-byte salts and a 16-byte IV are drawn fresh on every call, so the same text
			// and password give different output each time.
			payload.salt = generateRandomBytes(8);
			payload.hmacSalt = generateRandomBytes(8);
			payload.iv = generateRandomBytes(16);

			var key = generateKey(payload.salt, password);

			switch(aesMode)
			{
				case AesMode.CTR:
					payload.ciphertext = encryptAesCtrLittleEndianNoPadding(ptData, key, payload.iv);
					break;
				case AesMode.CBC:
					payload.ciphertext = encryptAesCbcPkcs7(ptData, key, payload.iv);
					break;
			}



			// The HMAC is computed only after the ciphertext is set, since it takes the filled
			// payload, and it is appended last.
			payload.hmac = generateHmac(payload, password);

			// Assemble encrypted data
			List<byte> encryptedData = new List<byte>();
			encryptedData.AddRange(assembleHeader(payload));
			encryptedData.AddRange(payload.ciphertext);
			encryptedData.AddRange(payload.hmac);

			return Convert.ToBase64String(encryptedData.ToArray());
		}

		private byte[] encryptAesCbcPkcs7(byte[] plaintext, byte[] key, byte[] iv)
		{
			var aes = Aes.Create();
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
			var transform = aes.CreateEncryptor(key, iv);
			byte[] encrypted;
			using (var ms = new System.IO.MemoryStream())
			{
				using (var cs = new CryptoStream(ms, transform, CryptoStreamMode.Write))
				{
					cs.Write(plaintext, 0, plaintext.Length);
				}
				encrypted = ms.ToArray();
			}
			return encrypted;
		}

		private byte[] generateRandomBytes(int length)
		{
			byte[] data = new byte[length];
			// Bytes come from the cryptographic random generator, which salts and IVs need.
			RNGCryptoServiceProvider rngCsp = new RNGCryptoServiceProvider();
			rngCsp.GetBytes(data);
			return data;
		}
	}
}
