/*
 * Wraps a CircularArc3d as an ICurveGeometry. Every constructor except the parameterless one
 * builds a fresh circle from a center, normal and radius taken from its source. The query methods
 * pass that curve, its plane or its normal to CurveUtilities. Each query has two overloads, and
 * the shorter one passes the instance tolerance. Tangent lines and closest points both come from
 * the same projection result.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System;

namespace CadGlyphs
{
	public sealed class ArcHandle : ICurveGeometry, IDisposable
	{
		private const double HalfPi = Math.PI / 2;

		private const double TwoPi = 2 * Math.PI;

		private CircularArc3d arc;

		/// <summary>
		/// Equal-point and equal-vector tolerance of 1E-06, used by every overload that takes no
		/// Tolerance.
		/// </summary>
		private Tolerance tolerance = new Tolerance(1E-06, 1E-06);

		public ArcHandle()
		{
			this.arc = new CircularArc3d();
		}

		public ArcHandle(CircularArc3d arc)
		{
			// Only center, normal and radius are copied, so the stored curve is a full circle
			// whatever the source arc's start and end angles; the source itself is not kept.
			this.arc = new CircularArc3d(arc.Center, arc.Normal, arc.Radius);
		}

		public ArcHandle(Point3d center, Vector3d normVec, double radius)
		{
			this.arc = new CircularArc3d(center, normVec, radius);
		}

		public ArcHandle(Point3d ptP1, Point3d ptP2, Point3d ptP3)
		{
			// The three-point arc serves only to supply center, normal and radius for the stored
			// circle.
			CircularArc3d circularArc3d = new CircularArc3d(ptP1, ptP2, ptP3);
			this.arc = new CircularArc3d(circularArc3d.Center, circularArc3d.Normal, circularArc3d.Radius);
		}

		public ArcHandle(Circle circle)
		{
			this.arc = new CircularArc3d(circle.Center, circle.Normal, circle.Radius);
		}

		/// <summary>
		/// Returns the wrapped instance itself, so TransformBy and Dispose on this handle affect
		/// any curve a caller got from here.
		/// </summary>
		public Curve3d Curve()
		{
			return this.arc;
		}

		public Vector3d Normal()
		{
			return this.arc.Normal;
		}

		public Plane Plane()
		{
			return new Plane(this.arc.Center, this.arc.Normal);
		}

		/// <summary>
		/// Changes the curve in place, so later Plane and Normal calls reflect the transformed arc.
		/// </summary>
		public void TransformBy(Matrix3d transform)
		{
			this.arc.TransformBy(transform);
		}

		public bool IsPlanar()
		{
			// Checks the curve against a plane rebuilt from its own center and normal.
			return CurveUtilities.EsPlana(this.Curve(), this.Plane(), this.tolerance);
		}

		public LinePointPair ProjectPoint(Point3d point)
		{
			return this.ProjectPoint(point, this.tolerance);
		}

		public LinePointPair ProjectPoint(Point3d point, Tolerance tol)
		{
			return CurveUtilities.Proyectar(this.Curve(), point, tol);
		}

		public LinePointPair[] IntersectDirection(Vector3d direction)
		{
			return this.IntersectDirection(direction, this.tolerance);
		}

		public LinePointPair[] IntersectDirection(Vector3d direction, Tolerance tol)
		{
			return CurveUtilities.TangentesPorDireccion(this.Curve(), this.Normal(), direction, tol);
		}

		public LinePointPair[] IntersectPoint(Point3d point)
		{
			return this.IntersectPoint(point, this.tolerance);
		}

		public LinePointPair[] IntersectPoint(Point3d point, Tolerance tol)
		{
			return CurveUtilities.TangentesPorPunto(this.Curve(), this.Normal(), point, tol);
		}

		public Line3d GetNormalLine(Point3d point)
		{
			return this.GetNormalLine(point, this.tolerance);
		}

		public Line3d GetNormalLine(Point3d point, Tolerance tol)
		{
			return CurveUtilities.LineaNormal(this.Curve(), this.Normal(), point, tol);
		}

		public Line3d GetTangentLine(Point3d point)
		{
			return this.GetTangentLine(point, this.tolerance);
		}

		/// <summary>
		/// The tangent line is the line half of ProjectPoint's result; GetClosestPoint below uses
		/// its point half.
		/// </summary>
		public Line3d GetTangentLine(Point3d point, Tolerance tol)
		{
			return this.ProjectPoint(point, tol).GetLine();
		}

		public Point3d[] GetSamplePoints(int count)
		{
			return CurveUtilities.PuntosMuestra(this.Curve(), count);
		}

		public Point3d GetClosestPoint(Point3d point)
		{
			return this.GetClosestPoint(point, this.tolerance);
		}

		public Point3d GetClosestPoint(Point3d point, Tolerance tol)
		{
			return this.ProjectPoint(point, tol).GetPoint();
		}

		public void Dispose()
		{
			if (this.arc != null)
			{
				this.arc.Dispose();
			}
		}
	}
}
