using System.Formats.Tar;
using System.IO;
using System.IO.Compression;

namespace Assets.Plugins.mastermind.core.util
{
	/// <summary>
	/// Unpacks the .tar.gz archives asset bundles and manifests are shipped in.
	/// </summary>
	public static class ZipUtil
	{
		/// <summary>
		/// The bytes of the file named fileName (by its name, whatever folder it is in) inside a
		/// .tar.gz archive held in memory. Throws FileNotFoundException when it is not there.
		/// </summary>
		public static byte[] UnzipToBytes(byte[] tarGzBytes, string fileName)
		{
			using (var gzip = new GZipStream(new MemoryStream(tarGzBytes), CompressionMode.Decompress))
			using (var tar = new TarReader(gzip))
			{
				TarEntry entry;
				while ((entry = tar.GetNextEntry()) != null)
				{
					if (entry.DataStream != null && Path.GetFileName(entry.Name.TrimEnd('/')) == fileName)
					{
						using (var result = new MemoryStream())
						{
							entry.DataStream.CopyTo(result);
							return result.ToArray();
						}
					}
				}
			}

			throw new FileNotFoundException(string.Format("{0} is not in the archive", fileName));
		}

		/// <summary>
		/// Extracts every file of the .tar.gz archive at archivePath into outputDirectory,
		/// overwriting files already there.
		/// </summary>
		public static void ExtractTarGz(string archivePath, string outputDirectory)
		{
			Directory.CreateDirectory(outputDirectory);
			using (var file = File.OpenRead(archivePath))
			using (var gzip = new GZipStream(file, CompressionMode.Decompress))
			{
				TarFile.ExtractToDirectory(gzip, outputDirectory, true);
			}
		}
	}
}
