/*
 * Static helpers for XML serialization of any object as extension methods, for the higher of a
 * score and the stored best, and for TripleDES string encryption. EncryptString and DecryptString
 * derive the same key from hash, so only the same passphrase can read back what was encrypted.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Xml.Serialization;
using UnityEngine;

public static class Helper
{
		
	/// <summary>
	/// Its MD5 digest is the 16-byte key for both directions; changing it leaves strings encrypted
	/// earlier unreadable.
	/// </summary>
	private static string hash = "YOUR_ENCRYPTION_PASSPHRASE";
	
	#region XML FileSave & Load

	public static string Serialize<T>(this T toSerialize)
	{
		// Uses the static type T, not the runtime type, so only T's public fields and properties
		// are written.
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
		using (StringWriter textWriter = new StringWriter())
		{
			xmlSerializer.Serialize(textWriter, toSerialize);
			return textWriter.ToString();
		}
	}
	
	public static T Deserialize<T>(this string toDeserialize)
	{
		XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
		using (StringReader textReader = new StringReader(toDeserialize))
		{
			return (T)xmlSerializer.Deserialize(textReader);
		}
	}
	
	#endregion

	public static int ToHighScore(int score)
	{
		// Example: a stored best of 120 and a score of 90 give 120; a score of 150 gives 150.
		return (SaveManager.Instance.saveState.highScore > score) ? SaveManager.Instance.saveState.highScore : score;
	}

	#region Encryption
	
	public static string EncryptString(string input)
	{
		byte[] data = UTF8Encoding.UTF8.GetBytes(input);
		
		using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
		{
			byte[] key = md5.ComputeHash(UTF8Encoding.UTF8.GetBytes(hash));

			using (TripleDESCryptoServiceProvider tripleDes = new TripleDESCryptoServiceProvider() { Key = key, Mode = CipherMode.ECB, Padding = PaddingMode.PKCS7 })
			{
				ICryptoTransform transform = tripleDes.CreateEncryptor();

				byte[] results = transform.TransformFinalBlock(data, 0, data.Length);
				return Convert.ToBase64String(results, 0, results.Length);
			}
		}
	}
	
	public static string DecryptString(string input)
	{
		// Input that isn't valid Base64 throws here, before any decryption.
		byte[] data = Convert.FromBase64String(input);
		
		using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
		{
			byte[] key = md5.ComputeHash(UTF8Encoding.UTF8.GetBytes(hash));

			using (TripleDESCryptoServiceProvider tripleDes = new TripleDESCryptoServiceProvider() { Key = key, Mode = CipherMode.ECB, Padding = PaddingMode.PKCS7 })
			{
				ICryptoTransform transform = tripleDes.CreateDecryptor();

				byte[] results = transform.TransformFinalBlock(data, 0, data.Length);
				return UTF8Encoding.UTF8.GetString(results);
			}
		}
	}
	
	#endregion
}
