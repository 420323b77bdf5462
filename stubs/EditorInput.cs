// Stands in for AutoCAD's .NET API: CadGlyphs only names this namespace in its usings.
namespace Autodesk.AutoCAD.EditorInput
{
	public sealed class Editor
	{
	}
}
