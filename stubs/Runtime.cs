// Stands in for AutoCAD's .NET API: CadGlyphs only names this namespace in its usings.
namespace Autodesk.AutoCAD.Runtime
{
	/// <summary>
	/// Empty here, unlike AutoCAD's RXObject, which has members.
	/// </summary>
	public abstract class RXObject
	{
	}
}
