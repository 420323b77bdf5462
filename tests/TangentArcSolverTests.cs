/*
 * Builds TangentArcSolver from every mix of points, tangent contacts and bare tangent lines taken
 * from one test ellipse, and checks that it returns that ellipse. Further cases check that circle
 * points give a circle, that parabola and hyperbola points give a NURBS arc, that an asymptote can
 * stand in for a tangent line, and that collinear points leave the solver empty.
 */
using System;
using Autodesk.AutoCAD.Geometry;
using CadGlyphs;
using Xunit;

// Every form is given the conditions of one ellipse: center (3, 2), radii 5 and 2, major axis turned 0.5 rad.
public class TangentArcSolverTests
{
	internal static readonly Point3d Center = new Point3d(3, 2, 0);

	internal static readonly Vector3d Major = new Vector3d(Math.Cos(0.5), Math.Sin(0.5), 0);

	internal static readonly Vector3d Minor = new Vector3d(-Math.Sin(0.5), Math.Cos(0.5), 0);

	/// <summary>
	/// The ellipse point at eccentric parameter t, where t = 0 is the end of the major axis.
	/// </summary>
	internal static Point3d At(double t) => Center + Major * (5 * Math.Cos(t)) + Minor * (2 * Math.Sin(t));

	/// <summary>
	/// The derivative of At, so its length varies with t.
	/// </summary>
	internal static Vector3d TangentAt(double t) => Major * (-5 * Math.Sin(t)) + Minor * (2 * Math.Cos(t));

	internal static Line3d Tangent(double t) => new Line3d(At(t), TangentAt(t));

	internal static LinePointPair Pair(double t) => new LinePointPair(Tangent(t), At(t));

	internal static void AssertTheEllipse(Curve3d curve)
	{
		EllipticalArc3d ellipse = Assert.IsType<EllipticalArc3d>(curve);
		Assert.Equal(0, ellipse.Center.DistanceTo(Center), 6);
		Assert.Equal(5, ellipse.MajorRadius, 6);
		Assert.Equal(2, ellipse.MinorRadius, 6);
		// Only parallelism is checked, so a major axis pointing either way passes.
		Assert.Equal(0, ellipse.MajorAxis.CrossProduct(Major).Length, 6);
	}

	private static void AssertSolved(TangentArcSolver solver)
	{
		Assert.Equal(CurveOption.Ellipse, solver.GetCurveType());
		AssertTheEllipse(solver.GetCurve());
	}

	[Fact]
	public void FivePoints() => AssertSolved(new TangentArcSolver(At(0.3), At(1.4), At(2.5), At(3.9), At(5.2)));

	[Fact]
	public void FourPointsAndATangent() => AssertSolved(new TangentArcSolver(Pair(0.3), At(1.4), At(2.5), At(3.9)));

	[Fact]
	public void ThreePointsAndTwoTangents()
	{
		TangentArcSolver solver = new TangentArcSolver(Pair(0.3), Pair(2.5), At(1.4));
		AssertSolved(solver);
		// Ambos requires a curve that reaches both end points within the solver's tolerance.
		Assert.Equal(CurveOption.Ambos, solver.ExtremoMasLejano);
	}

	[Fact]
	public void TwoPointsWithTangentsAndALine() => AssertSolved(new TangentArcSolver(Pair(0.3), Pair(2.5), Tangent(4)));

	[Fact]
	public void APointWithItsTangentAndThreeLines() => AssertSolved(new TangentArcSolver(Pair(0.3), Tangent(1.4), Tangent(2.5), Tangent(4)));

	[Fact]
	public void FiveLines() => AssertSolved(new TangentArcSolver(Tangent(0.3), Tangent(1.4), Tangent(2.5), Tangent(3.9), Tangent(5.2)));

	[Fact]
	public void FivePointsOfACircleGiveTheCircle()
	{
		Point3d center = new Point3d(1, 2, 0);
		Func<double, Point3d> at = t => center + new Vector3d(Math.Cos(t), Math.Sin(t), 0) * 3;
		TangentArcSolver solver = new TangentArcSolver(at(0.1), at(1), at(2), at(3), at(4));
		// Five points that fit one circle must give a CircularArc3d.
		Assert.Equal(CurveOption.Circle, solver.GetCurveType());
		CircularArc3d circle = Assert.IsType<CircularArc3d>(solver.GetCurve());
		Assert.Equal(0, circle.Center.DistanceTo(center), 9);
		Assert.Equal(3, circle.Radius, 9);
	}

	[Theory]
	[InlineData(0.25, 0)]
	[InlineData(0, 1)]
	public void FivePointsOfAParabolaOrHyperbolaGiveAnArcThroughThemAll(double square, double inverse)
	{
		// y = square x² + inverse / x, from its first point to its second.
		Func<double, Point3d> at = x => new Point3d(x, square * x * x + inverse / x, 0);
		// 0.5 and 4 come first as the arc's ends; the other three lie between them on the curve.
		Point3d[] points = { at(0.5), at(4), at(1), at(2), at(3) };
		TangentArcSolver solver = new TangentArcSolver(points[0], points[1], points[2], points[3], points[4]);
		// Neither conic is an ellipse, so the result is a rational NURBS arc.
		Assert.Equal(CurveOption.General, solver.GetCurveType());
		NurbCurve3d arc = Assert.IsType<NurbCurve3d>(solver.GetCurve());
		foreach (Point3d point in points)
		{
			Assert.Equal(0, CurveUtilities.Proyectar(arc, point, new Tolerance(1E-09, 1E-09)).GetPoint().DistanceTo(point), 6);
		}
	}

	[Fact]
	public void AnAsymptoteInPlaceOfAContactStillGivesTheHyperbola()
	{
		// y = 1 / x, touched at 1 and 2 and by the x axis at infinity.
		TangentArcSolver solver = new TangentArcSolver(new LinePointPair(new Line3d(new Point3d(1, 1, 0), new Vector3d(1, -1, 0)), new Point3d(1, 1, 0)), new LinePointPair(new Line3d(new Point3d(2, 0.5, 0), new Vector3d(1, -0.25, 0)), new Point3d(2, 0.5, 0)), new Line3d(new Point3d(0, 0, 0), Vector3d.XAxis));
		// The arc's point at parameter 0.5 must lie on xy = 1, between the two contacts.
		Point3d middle = Assert.IsType<NurbCurve3d>(solver.GetCurve()).EvaluatePoint(0.5);
		Assert.Equal(1, middle.X * middle.Y, 9);
		Assert.InRange(middle.X, 1, 2);
	}

	[Fact]
	public void PointsOnALineLeaveItEmpty()
	{
		Func<double, Point3d> at = x => new Point3d(x, 2 * x, 0);
		TangentArcSolver solver = new TangentArcSolver(at(0), at(1), at(2), at(3), at(4));
		Assert.True(solver.IsEmpty());
		// With no curve, ExtremoMasLejano falls back to Ninguno.
		Assert.Equal(CurveOption.Ninguno, solver.ExtremoMasLejano);
	}
}
