/*
 * Runs once per application domain, on first use of AssemblyLoader. It looks for a manifest
 * resource named after the executing assembly plus ".resources", loads its bytes as an assembly
 * into the current domain and keeps that assembly in a static field.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;

namespace CadGlyphs
{
	internal sealed class AssemblyLoader
	{
		private static readonly Assembly embeddedAssembly;

		static AssemblyLoader()
		{
			if (embeddedAssembly == null)
			{
				Assembly executingAssembly = Assembly.GetExecutingAssembly();
				string resourceName = string.Concat(executingAssembly.GetName().Name, ".resources");
				string[] manifestResourceNames = executingAssembly.GetManifestResourceNames();
				foreach (string candidateName in manifestResourceNames)
				{
					// The comparison is ordinal, so the name must match exactly, case included;
					// with no match nothing is loaded and embeddedAssembly stays null.
					if (string.Compare(resourceName, candidateName, StringComparison.Ordinal) == 0)
					{
						Stream manifestResourceStream = executingAssembly.GetManifestResourceStream(resourceName);
						byte[] buffer = StreamCache.ReadAllBytes(manifestResourceStream);
						embeddedAssembly = AppDomain.CurrentDomain.Load(buffer);
						return;
					}
				}
			}
		}
	}
}
