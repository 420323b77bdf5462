// Stands in for AutoCAD's .NET API (Autodesk.AutoCAD.GraphicsInterface), which only runs inside AutoCAD:
// holds only what CadGlyphs calls. The host makes the ViewportDraw and reads back the lines drawn.
using System.Collections.Generic;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.GraphicsInterface
{
	public abstract class Glyph
	{
		public abstract void SetLocation(Point3d point);

		// What the host calls to draw the glyph in a viewport.
		public void ViewportDraw(ViewportDraw vd) => this.SubViewportDraw(vd);

		protected abstract void SubViewportDraw(ViewportDraw vd);
	}

	public sealed class ViewportDraw
	{
		public ViewportDraw(double pixelsPerUnit, Matrix3d eyeToWorldTransform)
		{
			this.Viewport = new Viewport(pixelsPerUnit, eyeToWorldTransform);
		}

		public Viewport Viewport { get; }

		public ViewportGeometry Geometry { get; } = new ViewportGeometry();
	}

	public sealed class Viewport
	{
		private readonly double pixelsPerUnit;

		internal Viewport(double pixelsPerUnit, Matrix3d eyeToWorldTransform)
		{
			this.pixelsPerUnit = pixelsPerUnit;
			this.EyeToWorldTransform = eyeToWorldTransform;
		}

		public Matrix3d EyeToWorldTransform { get; }

		public Point2d GetNumPixelsInUnitSquare(Point3d point) => new Point2d(this.pixelsPerUnit, this.pixelsPerUnit);
	}

	public sealed class ViewportGeometry
	{
		// The lines drawn, each as its two ends.
		public List<Point3d[]> Lines { get; } = new List<Point3d[]>();

		public bool WorldLine(Point3d startPoint, Point3d endPoint)
		{
			this.Lines.Add(new[] { startPoint, endPoint });
			return false;
		}
	}
}
