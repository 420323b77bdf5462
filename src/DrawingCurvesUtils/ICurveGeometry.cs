/*
 * Declares a contract for querying and transforming a 3D curve with AutoCAD geometry types. Most
 * queries come in two overloads, one taking an explicit Tolerance. Results that pair a line with a
 * point come back as LinePointPair objects.
 */
using Autodesk.AutoCAD.Geometry;

namespace CadGlyphs
{
	public interface ICurveGeometry
	{
		Curve3d Curve();

		Vector3d Normal();

		Plane Plane();

		bool IsPlanar();

		LinePointPair ProjectPoint(Point3d point);

		LinePointPair ProjectPoint(Point3d point, Tolerance tol);

		LinePointPair[] IntersectDirection(Vector3d direction);

		LinePointPair[] IntersectDirection(Vector3d direction, Tolerance tol);

		LinePointPair[] IntersectPoint(Point3d point);

		LinePointPair[] IntersectPoint(Point3d point, Tolerance tol);

		Line3d GetNormalLine(Point3d point);

		Line3d GetNormalLine(Point3d point, Tolerance tol);

		Line3d GetTangentLine(Point3d point);

		Line3d GetTangentLine(Point3d point, Tolerance tol);

		Point3d[] GetSamplePoints(int count);

		Point3d GetClosestPoint(Point3d point);

		Point3d GetClosestPoint(Point3d point, Tolerance tol);

		void TransformBy(Matrix3d transform);
	}

	// A tangent line with its point of contact.
	public sealed class LinePointPair
	{
		/// <summary>
		/// These fields are set only in the constructor and have no setters, so a pair always
		/// refers to the line and point it was built with.
		/// </summary>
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
		/// <summary>
		/// Members take implicit sequential values from zero, so reordering or inserting members
		/// changes their integer values.
		/// </summary>
		Ninguno,			// 0
		Circle,			// 1
		Ellipse,			// 2
		General,			// 3
		Ambos,			// 4
		Option5,			// 5
		Option6				// 6
	}
}
