using Autodesk.AutoCAD.Geometry;
using System;

namespace CadGlyphs
{
	// The steps of the constructors. They work in the plane of the data, in homogeneous coordinates:
	// a point (x, y, 1), a line (a, b, c) of ax + by + c = 0; the cross product of two points is the
	// line through them, that of two lines is their common point (Z = 0: a point at infinity).
	public sealed partial class TangentArcSolver
	{
		/// <summary>
		/// The result is never an end-specific value: a missing curve and a missed end both give
		/// Ninguno.
		/// </summary>
		public CurveOption ExtremoMasLejano
		{
			get
			{
				return this.curve != null && this.Reaches(this.point1) && this.Reaches(this.point2) ? CurveOption.Ambos : CurveOption.Ninguno;
			}
		}

		public bool IsEmpty()
		{
			return this.curve == null;
		}

		public Curve3d GetCurve()
		{
			return this.curve;
		}

		public CurveOption GetCurveType()
		{
			if (this.curve is EllipticalArc3d)
			{
				return CurveOption.Ellipse;
			}
			if (this.curve is NurbCurve3d)
			{
				return CurveOption.General;
			}
			// Null and any other curve type give Ninguno.
			return this.curve is CircularArc3d ? CurveOption.Circle : CurveOption.Ninguno;
		}

		public Point3d ObtenerPuntoInicio()
		{
			return this.point1;
		}

		public Point3d ObtenerPuntoFinal()
		{
			return this.point2;
		}

		public Point3d ObtenerPuntoInterior()
		{
			return this.point3;
		}

		private bool Reaches(Point3d point)
		{
			// An end counts as reached when its projection onto the curve lies within EqualPoint
			// of it.
			return CurveUtilities.Proyectar(this.curve, point, this.tolerance).GetPoint().DistanceTo(point) <= this.tolerance.EqualPoint;
		}

		private bool FitsCircle(Point3d p1, Point3d p2, Point3d p3, Point3d p4, Point3d p5)
		{
			return this.FitsCircle(p1, p2, p3, p4, null, p5, null);
		}

		private bool FitsCircle(Point3d p1, Point3d p2, Point3d p3, Point3d p4, Line3d t1)
		{
			// p1 already lies on the circle, so only the tangent at p1 adds a condition.
			return this.FitsCircle(p1, p2, p3, p4, null, p1, t1);
		}

		private bool FitsCircle(Point3d p1, Point3d p2, Point3d p3, Line3d t1, Line3d t2)
		{
			return this.FitsCircle(p1, p2, p3, p1, t1, p2, t2);
		}

		// Whether the circle through p1, p2 and p3 passes through q1 and q2 and touches there l1 and l2 (where not null).
		private bool FitsCircle(Point3d p1, Point3d p2, Point3d p3, Point3d q1, Line3d l1, Point3d q2, Line3d l2)
		{
			// Three points in a line give no circle, so the answer is false before any circle is
			// built.
			if (p1.GetVectorTo(p2).IsParallelTo(p1.GetVectorTo(p3), this.tolerance))
			{
				return false;
			}
			using (CircularArc3d circle = new CircularArc3d(p1, p2, p3))
			{
				return this.Touches(circle, q1, l1) && this.Touches(circle, q2, l2);
			}
		}

		private bool Touches(CircularArc3d circle, Point3d point, Line3d line)
		{
			Vector3d radius = circle.Center.GetVectorTo(point);
			// A line touches the circle where its direction is perpendicular to the radius at that
			// point.
			return Math.Abs(radius.Length - circle.Radius) <= this.tolerance.EqualPoint && (line == null || line.Direction.IsPerpendicularTo(radius, this.tolerance));
		}

		// Pascal's theorem on the hexagon p1 p1 p2 p3 p4 p5: the tangent at p1.
		private Line3d BuildTangent(Point3d p1, Point3d p2, Point3d p3, Point3d p4, Point3d p5)
		{
			Plane plane = TangentArcSolver.PlaneOf(p1, p1.GetVectorTo(p2), p1.GetVectorTo(p3), p1.GetVectorTo(p4));
			Vector3d a = TangentArcSolver.ToPlane(plane, p1), b = TangentArcSolver.ToPlane(plane, p2), c = TangentArcSolver.ToPlane(plane, p3);
			Vector3d d = TangentArcSolver.ToPlane(plane, p4), e = TangentArcSolver.ToPlane(plane, p5);
			// Pascal: the meets of the three pairs of opposite sides lie on one line.
			Vector3d pascal = TangentArcSolver.Meet(a, b, d, e).CrossProduct(TangentArcSolver.Meet(b, c, e, a));
			return TangentArcSolver.LineAlong(plane, p1, a.CrossProduct(pascal.CrossProduct(c.CrossProduct(d))));
		}

		// Pascal's theorem on the hexagon p1 p1 p2 p2 p3 p4, with t1 the tangent at p1: the tangent at p2.
		private Line3d BuildTangent(Point3d p1, Point3d p2, Point3d p3, Point3d p4, Line3d t1)
		{
			Plane plane = TangentArcSolver.PlaneOf(p1, p1.GetVectorTo(p2), p1.GetVectorTo(p3), p1.GetVectorTo(p4));
			Vector3d a = TangentArcSolver.ToPlane(plane, p1), b = TangentArcSolver.ToPlane(plane, p2), c = TangentArcSolver.ToPlane(plane, p3), d = TangentArcSolver.ToPlane(plane, p4);
			Vector3d pascal = TangentArcSolver.ToPlane(plane, t1).CrossProduct(b.CrossProduct(c)).CrossProduct(TangentArcSolver.Meet(a, b, c, d));
			return TangentArcSolver.LineAlong(plane, p2, b.CrossProduct(pascal.CrossProduct(d.CrossProduct(a))));
		}

		// Pascal's theorem on the hexagon p1 p1 p2 p2 p3 p3, with t1 and t2 the tangents at p1 and p2: the tangent at p3.
		private static Line3d BuildTangentFromLines(Point3d p1, Point3d p2, Point3d p3, Line3d t1, Line3d t2)
		{
			Plane plane = TangentArcSolver.PlaneOf(p1, p1.GetVectorTo(p2), p1.GetVectorTo(p3));
			Vector3d a = TangentArcSolver.ToPlane(plane, p1), b = TangentArcSolver.ToPlane(plane, p2), c = TangentArcSolver.ToPlane(plane, p3);
			Vector3d pascal = TangentArcSolver.ToPlane(plane, t1).CrossProduct(b.CrossProduct(c)).CrossProduct(TangentArcSolver.ToPlane(plane, t2).CrossProduct(c.CrossProduct(a)));
			return TangentArcSolver.LineAlong(plane, p3, c.CrossProduct(pascal.CrossProduct(a.CrossProduct(b))));
		}

		// Brianchon's theorem on the sides t1 t1 t2 t2 t3 t3, touching at p1, p2 and the point sought.
		private static bool TryFindContactPoint(Point3d p1, Point3d p2, Line3d t1, Line3d t2, Line3d t3, out Point3d p3)
		{
			Plane plane = TangentArcSolver.PlaneOf(p1, p1.GetVectorTo(p2), t1.Direction);
			Vector3d l1 = TangentArcSolver.ToPlane(plane, t1), l2 = TangentArcSolver.ToPlane(plane, t2), l3 = TangentArcSolver.ToPlane(plane, t3);
			Vector3d center = TangentArcSolver.Meet(TangentArcSolver.ToPlane(plane, p1), l2.CrossProduct(l3), TangentArcSolver.ToPlane(plane, p2), l3.CrossProduct(l1));
			return TangentArcSolver.ToWorld(plane, l1.CrossProduct(l2).CrossProduct(center).CrossProduct(l3), out p3);
		}

		// Brianchon's theorem on the sides t1 t1 t2 t2 t3 t4, with t1 touching at p1: where t2 touches.
		private bool TryFindTangentPoint(Point3d p1, Line3d t1, Line3d t2, Line3d t3, Line3d t4, out Point3d contact)
		{
			Plane plane = TangentArcSolver.PlaneOf(p1, t1.Direction, t2.Direction, t3.Direction, t4.Direction);
			Vector3d l1 = TangentArcSolver.ToPlane(plane, t1), l2 = TangentArcSolver.ToPlane(plane, t2), l3 = TangentArcSolver.ToPlane(plane, t3), l4 = TangentArcSolver.ToPlane(plane, t4);
			Vector3d center = TangentArcSolver.Meet(TangentArcSolver.ToPlane(plane, p1), l2.CrossProduct(l3), l1.CrossProduct(l2), l3.CrossProduct(l4));
			return TangentArcSolver.ToWorld(plane, center.CrossProduct(l4.CrossProduct(l1)).CrossProduct(l2), out contact);
		}

		// Brianchon's theorem on the sides t1 t1 t2 t3 t4 t5: where t1 touches.
		private bool TryFindTangentPoint(Line3d t1, Line3d t2, Line3d t3, Line3d t4, Line3d t5, out Point3d contact)
		{
			Plane plane = TangentArcSolver.PlaneOf(t1.PointOnLine, t1.Direction, t2.Direction, t3.Direction, t4.Direction, t5.Direction);
			Vector3d l1 = TangentArcSolver.ToPlane(plane, t1), l2 = TangentArcSolver.ToPlane(plane, t2), l3 = TangentArcSolver.ToPlane(plane, t3);
			Vector3d l4 = TangentArcSolver.ToPlane(plane, t4), l5 = TangentArcSolver.ToPlane(plane, t5);
			Vector3d center = TangentArcSolver.Meet(l1.CrossProduct(l2), l4.CrossProduct(l5), l2.CrossProduct(l3), l5.CrossProduct(l1));
			return TangentArcSolver.ToWorld(plane, center.CrossProduct(l3.CrossProduct(l4)).CrossProduct(l1), out contact);
		}

		// The conic through p1 and p2, tangent there to t1 and t2, that touches t3: the arc
		// (1-s)²A + 2s(1-s)kM + s²B touches t3 where its equation along t3 has a double root.
		// Its shoulder (s = 1/2) becomes point3; an ellipse is built here, another conic by BuildCurve.
		private CurveOption SolveFromTangents(Point3d p1, Point3d p2, Line3d t1, Line3d t2, Line3d t3)
		{
			Plane plane = TangentArcSolver.PlaneOf(p1, p1.GetVectorTo(p2), t1.Direction, t2.Direction);
			Vector3d a = TangentArcSolver.ToPlane(plane, p1), b = TangentArcSolver.ToPlane(plane, p2), line = TangentArcSolver.ToPlane(plane, t3);
			Vector3d middle = TangentArcSolver.ToPlane(plane, t1).CrossProduct(TangentArcSolver.ToPlane(plane, t2));
			// k balances the two ends against t3. If p1 and p2 lie on opposite sides of t3, the
			// root is NaN, the test below is false, and General is returned.
			double k = Math.Sqrt(a.DotProduct(line) * b.DotProduct(line)) / middle.DotProduct(line);
			// The sign is chosen so the middle weight, Z after scaling, is never negative.
			middle = middle * (middle.Z * k < 0 ? -k : k);
			// At s = 1/2 the arc is A/4 + kM/2 + B/4, which is proportional to A + B + 2kM.
			TangentArcSolver.ToWorld(plane, a + b + middle * 2, out this.point3);
			// A middle weight under 1 gives an ellipse; 1 (within tolerance) gives a parabola and
			// over 1 a hyperbola. Those last two go to BuildCurve.
			if (Math.Abs(middle.Z) < 1 - this.tolerance.EqualVector)
			{
				this.SolveConic();
				return this.GetCurveType();
			}
			return CurveOption.General;
		}

		// The conic from point1 to point2, tangent there to tangent1 and tangent2, through point3. An
		// ellipse (its middle weight under 1) is built whole, from its center and two conjugate
		// semi-diameters: toward the arc's shoulder, and along the chord point1 point2.
		private void SolveConic()
		{
			Plane plane = this.DataPlane();
			Vector3d middle;
			if (!this.MiddleControl(plane, out middle))
			{
				return;
			}
			if (Math.Abs(middle.Z) >= 1 - this.tolerance.EqualVector)
			{
				this.BuildCurve(false);
				return;
			}
			Vector3d a = TangentArcSolver.ToPlane(plane, this.point1), b = TangentArcSolver.ToPlane(plane, this.point2);
			Point3d center, shoulder;
			// This has Z = 1 - w², with w = middle.Z. So the center is ((A + B)/2 - w²M) / (1 -
			// w²), defined only for w under 1.
			TangentArcSolver.ToWorld(plane, (a + b) * 0.5 - middle * middle.Z, out center);
			TangentArcSolver.ToWorld(plane, a + b + middle * 2, out shoulder);
			Vector3d u = center.GetVectorTo(shoulder);
			// s is the chord's midpoint along u, as a fraction of |u|.
			double s = center.GetVectorTo(GeometryTolerances.MidPoint(this.point1, this.point2)).DotProduct(u) / u.DotProduct(u);
			// A chord at s has half-length |v|·√(1 - s²). For s = 0 the chord passes through the
			// center and v is half the chord.
			Vector3d v = this.point1.GetVectorTo(this.point2) * (0.5 / Math.Sqrt(1 - s * s));
			// This rotates the conjugate pair u, v to the axes: tan 2φ = 2u·v / (u·u - v·v).
			double phi = 0.5 * Math.Atan2(2 * u.DotProduct(v), u.DotProduct(u) - v.DotProduct(v));
			Vector3d major = u * Math.Cos(phi) + v * Math.Sin(phi), minor = v * Math.Cos(phi) - u * Math.Sin(phi);
			this.curve = new EllipticalArc3d(center, major, minor, major.Length, minor.Length);
		}

		// The rational arc of degree 2 from point1 (from point2 when reversed) through point3, tangent at its ends to tangent1 and tangent2.
		private void BuildCurve(bool reversed)
		{
			Plane plane = this.DataPlane();
			Vector3d middle;
			Point3d control;
			if (!this.MiddleControl(plane, out middle) || !TangentArcSolver.ToWorld(plane, middle, out control))
			{
				return;
			}
			// Six clamped knots give a single degree-2 segment that meets its end control points.
			KnotCollection knots = new KnotCollection { 0, 0, 0, 1, 1, 1 };
			Point3dCollection points = new Point3dCollection { reversed ? this.point2 : this.point1, control, reversed ? this.point1 : this.point2 };
			// The end weights are 1; the middle weight is the Z of middle.
			this.curve = new NurbCurve3d(2, knots, points, new DoubleCollection(new double[] { 1, middle.Z, 1 }), false);
		}

		// The weighted middle control point (x, y and the weight times 1) of the arc from point1 to point2
		// through point3: point3 = αA + βM + γB, and α:β:γ = (1-s)² : 2s(1-s)k : s² gives k.
		private bool MiddleControl(Plane plane, out Vector3d middle)
		{
			Vector3d a = TangentArcSolver.ToPlane(plane, this.point1), b = TangentArcSolver.ToPlane(plane, this.point2), c = TangentArcSolver.ToPlane(plane, this.point3);
			Vector3d m = TangentArcSolver.ToPlane(plane, this.tangent1).CrossProduct(TangentArcSolver.ToPlane(plane, this.tangent2));
			// det is zero when M lies on the line through A and B.
			double det = a.DotProduct(m.CrossProduct(b));
			double alpha = c.DotProduct(m.CrossProduct(b)) / det, beta = a.DotProduct(c.CrossProduct(b)) / det, gamma = a.DotProduct(m.CrossProduct(c)) / det;
			// middle is assigned even when the check below fails, and then it may be NaN. Callers
			// use it only on true.
			middle = m * ((alpha < 0 ? -beta : beta) / (2 * Math.Sqrt(alpha * gamma)));
			// α and γ must share a sign, and β must not vanish. Otherwise point3 lies on the chord
			// or outside the two tangents' wedge.
			return alpha * gamma > 0 && Math.Abs(beta) > MathTolerances.ZeroTolerance;
		}

		private Plane DataPlane()
		{
			return TangentArcSolver.PlaneOf(this.point1, this.point1.GetVectorTo(this.point2), this.point1.GetVectorTo(this.point3), this.tangent1.Direction);
		}

		// The plane through origin that holds the directions, from the two that span it best.
		private static Plane PlaneOf(Point3d origin, params Vector3d[] directions)
		{
			Vector3d normal = new Vector3d();
			foreach (Vector3d first in directions)
			{
				foreach (Vector3d second in directions)
				{
					// The longest cross product is kept. If all directions are parallel, the
					// normal stays zero.
					normal = first.CrossProduct(second).Length > normal.Length ? first.CrossProduct(second) : normal;
				}
			}
			return new Plane(origin, normal);
		}

		private static Vector3d ToPlane(Plane plane, Point3d point)
		{
			// Z is dropped, so a point off the plane is projected onto it.
			Point3d local = point.TransformBy(Matrix3d.WorldToPlane(plane));
			return new Vector3d(local.X, local.Y, 1);
		}

		private static Vector3d ToPlane(Plane plane, Line3d line)
		{
			// A line is the cross product of two of its points.
			return TangentArcSolver.ToPlane(plane, line.PointOnLine).CrossProduct(TangentArcSolver.ToPlane(plane, line.PointOnLine.Add(line.Direction)));
		}

		// The point back in the world; false where it is at infinity or undetermined.
		private static bool ToWorld(Plane plane, Vector3d point, out Point3d world)
		{
			// The division comes before the check, so world is infinite or NaN whenever false is
			// returned.
			world = new Point3d(point.X / point.Z, point.Y / point.Z, 0).TransformBy(Matrix3d.PlaneToWorld(plane));
			// The threshold is relative: Z must exceed 1E-10 times the vector's length.
			return Math.Abs(point.Z) > 1E-10 * point.Length;
		}

		// The line through point along the homogeneous line.
		private static Line3d LineAlong(Plane plane, Point3d point, Vector3d line)
		{
			// A homogeneous line (a, b, c) runs along (-b, a).
			return new Line3d(point, new Vector3d(-line.Y, line.X, 0).TransformBy(Matrix3d.PlaneToWorld(plane)));
		}

		// Where the line through a and b meets the line through c and d.
		private static Vector3d Meet(Vector3d a, Vector3d b, Vector3d c, Vector3d d)
		{
			return a.CrossProduct(b).CrossProduct(c.CrossProduct(d));
		}
	}
}
