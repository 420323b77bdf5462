/*
 * Provides ReadAllBytes, through which AssemblyLoader and EmbeddedResources turn a manifest
 * resource stream into a byte array.
 */
using System.IO;
using System.Resources;
using System.Security.Cryptography;

namespace CadGlyphs
{
	internal sealed class StreamCache
	{
		private static MemoryStream firstStream;

		private static MemoryStream secondStream;

		private static object syncRoot;

		private static int lowestValue;

		private static int highestValue;

		static StreamCache()
		{
			StreamCache.lowestValue = int.MaxValue;
			StreamCache.highestValue = int.MinValue;
			StreamCache.firstStream = null;
			StreamCache.secondStream = null;
			StreamCache.syncRoot = new object();
		}

		internal static byte[] ReadAllBytes(Stream stream)
		{
			// Copies from the stream's current position to its end; the caller keeps ownership of
			// the source stream, which is not closed here.
			using (MemoryStream memoryStream = new MemoryStream())
			{
				stream.CopyTo(memoryStream);
				return memoryStream.ToArray();
			}
		}
	}
}
