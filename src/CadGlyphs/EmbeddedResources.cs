/*
 * Loads the "<assembly name>.g.resources" manifest resource into a byte array once, on first use,
 * and serves strings from it keyed by the decimal text of an integer id.
 */
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;

namespace CadGlyphs
{
	internal sealed class EmbeddedResources
	{
		internal static readonly byte[] resourceBytes;

		static EmbeddedResources()
		{
			if (resourceBytes == null)
			{
				Assembly executingAssembly = Assembly.GetExecutingAssembly();
				string str = string.Format(CultureInfo.InvariantCulture.NumberFormat, "{0}.g.resources", executingAssembly.GetName().Name);
				Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(str);
				resourceBytes = StreamCache.ReadAllBytes(manifestResourceStream);
			}
		}

		internal static string GetString(int id)
		{
			// Each call wraps the cached bytes in a new ResourceSet, so no reader stays open
			// between lookups. Id 1089 is looked up as key "1089", and a missing key yields null.
			using (ResourceSet resourceSet = new ResourceSet(new MemoryStream(EmbeddedResources.resourceBytes)))
			{
				return resourceSet.GetString(id.ToString(CultureInfo.InvariantCulture));
			}
		}
	}
}
