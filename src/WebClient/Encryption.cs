using System;
using System.Security.Cryptography;
using System.Text;

namespace WebClient
{
	/// <summary>
	/// The protocol's cipher: Rijndael with a 128-bit block (AES) in CBC mode with PKCS7 padding, key and vi
	/// being the UTF-8 bytes of their strings. Cipher text travels as Base64, or as hex in files.
	/// Encode and Decode finish before they return, so is_encoding and is_decoding are false afterwards.
	/// </summary>
	public class Encryption
	{
		private bool is_encoding_ = false;
		private bool is_decoding_ = false;
		private string result_text_ = string.Empty;

		public bool is_encoding { get { return is_encoding_; } }
		public bool is_decoding { get { return is_decoding_; } }
		public string result_text { get { return result_text_; } }

		/// <summary>
		/// 暗号化: result_text is the Base64 cipher text.
		/// </summary>
		public void Encode(string in_text, string key, string vi)
		{
			is_encoding_ = true;
			result_text_ = EncodeRJ128(key, vi, in_text);
			is_encoding_ = false;
		}

		/// <summary>
		/// 複合化: in_text is Base64 cipher text, or hex digits when is_hex; result_text is the plain text.
		/// </summary>
		public void Decode(string in_text, string key, string vi, bool is_hex)
		{
			is_decoding_ = true;
			try
			{
				result_text_ = DecryptRJ128(key, vi, is_hex ? Convert.FromHexString(in_text) : Convert.FromBase64String(in_text));
			}
			catch (FormatException e)
			{
				UnityEngine.Debug.LogError("Encryption.Decode Error!!:" + e.Message);
				result_text_ = string.Empty;
			}
			is_decoding_ = false;
		}

		public string EncodeRJ128(string key, string vi, string in_text)
		{
			try
			{
				using (Aes rijndael = CreateRJ128(key, vi))
				using (ICryptoTransform encryptor = rijndael.CreateEncryptor())
				{
					byte[] str_bytes = Encoding.UTF8.GetBytes(in_text);
					return Convert.ToBase64String(encryptor.TransformFinalBlock(str_bytes, 0, str_bytes.Length));
				}
			}
			catch (CryptographicException e)
			{
				UnityEngine.Debug.LogError("Encryption.EncodeRJ128 Error!!:" + e.Message);
				return string.Empty;
			}
		}

		public string DecryptRJ128(string key, string vi, byte[] in_data)
		{
			try
			{
				using (Aes rijndael = CreateRJ128(key, vi))
				using (ICryptoTransform decryptor = rijndael.CreateDecryptor())
				{
					return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(in_data, 0, in_data.Length));
				}
			}
			catch (CryptographicException e)
			{
				UnityEngine.Debug.LogError("Encryption.DecryptRJ128 Error!!:" + e.Message);
				return string.Empty;
			}
		}

		private static Aes CreateRJ128(string key, string vi)
		{
			Aes rijndael = Aes.Create();
			rijndael.Mode = CipherMode.CBC;
			rijndael.Padding = PaddingMode.PKCS7;
			rijndael.Key = Encoding.UTF8.GetBytes(key ?? string.Empty);
			rijndael.IV = Encoding.UTF8.GetBytes(vi ?? string.Empty);
			return rijndael;
		}
	}
}
