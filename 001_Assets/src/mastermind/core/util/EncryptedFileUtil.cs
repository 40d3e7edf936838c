using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace mastermind.core.util
{
	/// <summary>
	/// Text files the game saves for itself in a form players cannot edit by hand: AES with a key
	/// derived from this installation's device id, a fresh IV in front of each file. A file only
	/// reads back on the installation that wrote it. The encrypted copy of "x.json" is
	/// "x.json.enc".
	/// </summary>
	public static class EncryptedFileUtil
	{
		private const string EncryptedExtension = ".enc";

		public static string EncryptedPath(string path)
		{
			return path == null ? null : path + EncryptedExtension;
		}

		public static void WriteEncrypted(string path, string text)
		{
			string encryptedPath = EncryptedPath(path);
			Directory.CreateDirectory(Path.GetDirectoryName(encryptedPath));

			using (Aes aes = CreateAes())
			{
				aes.GenerateIV();
				byte[] plain = Encoding.UTF8.GetBytes(text ?? string.Empty);
				byte[] cipher;
				using (ICryptoTransform encryptor = aes.CreateEncryptor())
				{
					cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
				}

				using (var stream = File.Create(encryptedPath))
				{
					stream.Write(aes.IV, 0, aes.IV.Length);
					stream.Write(cipher, 0, cipher.Length);
				}
			}
		}

		/// <summary>
		/// The text saved by WriteEncrypted. A missing file throws FileNotFoundException (an
		/// IOException); a file from another installation throws CryptographicException.
		/// </summary>
		public static string ReadEncrypted(string path)
		{
			byte[] data = File.ReadAllBytes(EncryptedPath(path));
			using (Aes aes = CreateAes())
			{
				int ivLength = aes.BlockSize / 8;
				if (data.Length < ivLength)
				{
					throw new CryptographicException("encrypted file is too short: " + path);
				}

				byte[] iv = new byte[ivLength];
				Array.Copy(data, iv, ivLength);
				aes.IV = iv;
				using (ICryptoTransform decryptor = aes.CreateDecryptor())
				{
					byte[] plain = decryptor.TransformFinalBlock(data, ivLength, data.Length - ivLength);
					return Encoding.UTF8.GetString(plain);
				}
			}
		}

		private static Aes CreateAes()
		{
			Aes aes = Aes.Create();
			using (var sha = SHA256.Create())
			{
				aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(MMDeviceIdentifier.DeviceIdentifier));
			}

			return aes;
		}
	}
}
