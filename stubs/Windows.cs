// Stands in for AutoCAD's .NET API (AdWindows): holds only what CadGlyphs calls.
namespace Autodesk.Windows
{
	public delegate bool TaskDialogCallback();
}
