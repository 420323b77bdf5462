using Autodesk.AutoCAD.Geometry;

namespace CadGlyphs
{
	public interface ICurveGeometry
	{
		[System.Runtime.CompilerServices.SpecialName]
		Autodesk.AutoCAD.Geometry.Curve3d Curve();

		[System.Runtime.CompilerServices.SpecialName]
		Autodesk.AutoCAD.Geometry.Vector3d Normal();

		[System.Runtime.CompilerServices.SpecialName]
		Autodesk.AutoCAD.Geometry.Plane Plane();

		bool IsPlanar();

		LinePointPair ProjectPoint(Autodesk.AutoCAD.Geometry.Point3d p0);

		LinePointPair ProjectPoint(Autodesk.AutoCAD.Geometry.Point3d p0, Autodesk.AutoCAD.Geometry.Tolerance p1);

		LinePointPair[] IntersectDirection(Autodesk.AutoCAD.Geometry.Vector3d p0);

		LinePointPair[] IntersectDirection(Autodesk.AutoCAD.Geometry.Vector3d p0, Autodesk.AutoCAD.Geometry.Tolerance p1);

		LinePointPair[] IntersectPoint(Autodesk.AutoCAD.Geometry.Point3d p0);

		LinePointPair[] IntersectPoint(Autodesk.AutoCAD.Geometry.Point3d p0, Autodesk.AutoCAD.Geometry.Tolerance p1);

		Autodesk.AutoCAD.Geometry.Line3d GetNormalLine(Autodesk.AutoCAD.Geometry.Point3d p0);

		Autodesk.AutoCAD.Geometry.Line3d GetNormalLine(Autodesk.AutoCAD.Geometry.Point3d p0, Autodesk.AutoCAD.Geometry.Tolerance p1);

		Autodesk.AutoCAD.Geometry.Line3d GetTangentLine(Autodesk.AutoCAD.Geometry.Point3d p0);

		Autodesk.AutoCAD.Geometry.Line3d GetTangentLine(Autodesk.AutoCAD.Geometry.Point3d p0, Autodesk.AutoCAD.Geometry.Tolerance p1);

		Autodesk.AutoCAD.Geometry.Point3d[] GetSamplePoints(int p0);

		Autodesk.AutoCAD.Geometry.Point3d GetClosestPoint(Autodesk.AutoCAD.Geometry.Point3d p0);

		Autodesk.AutoCAD.Geometry.Point3d GetClosestPoint(Autodesk.AutoCAD.Geometry.Point3d p0, Autodesk.AutoCAD.Geometry.Tolerance p1);

		void TransformBy(Autodesk.AutoCAD.Geometry.Matrix3d p0);
	}

	// A tangent line with its point of contact.
	public sealed class LinePointPair
	{
		private Line3d line;

		private Point3d point;

		public LinePointPair(Line3d line, Point3d point)
		{
			this.line = line;
			this.point = point;
		}

		public Line3d GetLine()
		{
			return this.line;
		}

		public Point3d GetPoint()
		{
			return this.point;
		}
	}

	public enum CurveOption
	{
		Ninguno,			// 0
		Circle,			// 1
		Ellipse,			// 2
		General,			// 3
		Ambos,			// 4
		Option5,			// 5
		Option6				// 6
	}
}
