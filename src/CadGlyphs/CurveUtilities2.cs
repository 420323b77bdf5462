/*
 * Declares an empty sealed class with only a public parameterless constructor.
 */
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Runtime;

namespace CadGlyphs
{
	public sealed class CurveUtilities2
	{
		public CurveUtilities2()
		{
		}

	}
}
