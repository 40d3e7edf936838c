using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace mastermind.core.util
{
	public static class HashUtil
	{
		/// <summary>
		/// The MD5 of the file's bytes as 32 lower-case hex digits, the form asset versions end
		/// with. A missing file gives null.
		/// </summary>
		public static string MD5File(string path)
		{
			if (!File.Exists(path))
			{
				return null;
			}

			using (var md5 = MD5.Create())
			using (var stream = File.OpenRead(path))
			{
				byte[] hash = md5.ComputeHash(stream);
				var builder = new StringBuilder(hash.Length * 2);
				foreach (byte b in hash)
				{
					builder.Append(b.ToString("x2"));
				}

				return builder.ToString();
			}
		}
	}
}
