/*
 * Checks the curve handles against known geometry: a circle of radius 2, the ellipse given by
 * TangentArcSolverTests.At, and small splines in the XY plane. Expected numbers are traced from
 * that geometry. Each refusal is checked by its exact ArgumentException message. Tangent contacts
 * are compared in any order.
 */
using System;
using System.Reflection;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using CadGlyphs;
using Xunit;

public class CurveGeometryTests
{
	// A spline through nine points of the test ellipse, from 0.2 to 2.2 rad, with its true end tangents.
	private static Spline EllipseSpline()
	{
		Point3dCollection points = new Point3dCollection();
		// i runs from 0 to 8, so the fit points sit at parameters 0.2, 0.45, … 2.2.
		for (int i = 0; i <= 8; i++)
		{
			points.Add(TangentArcSolverTests.At(0.2 + i * 0.25));
		}
		return new Spline(points, TangentArcSolverTests.TangentAt(0.2), TangentArcSolverTests.TangentAt(2.2), 4, 0);
	}

	/// <summary>
	/// Fits five points at x = 0 to 4, with heights y(x) in the z = 0 plane, between the given end
	/// tangents.
	/// </summary>
	private static Spline PlaneSpline(Func<double, double> y, Vector3d startTangent, Vector3d endTangent)
	{
		Point3dCollection points = new Point3dCollection();
		for (int i = 0; i <= 4; i++)
		{
			points.Add(new Point3d(i, y(i), 0));
		}
		return new Spline(points, startTangent, endTangent, 4, 0);
	}

	/// <summary>
	/// The counts must match. Each expected point must appear in some pair, both as its contact
	/// point and as the point its line is anchored on, so the order of the pairs does not matter.
	/// </summary>
	private static void AssertContacts(LinePointPair[] pairs, params Point3d[] expected)
	{
		Assert.Equal(expected.Length, pairs.Length);
		foreach (Point3d point in expected)
		{
			Assert.Contains(pairs, pair => pair.GetPoint().DistanceTo(point) < 1E-06 && pair.GetLine().PointOnLine.DistanceTo(point) < 1E-06);
		}
	}

	[Fact]
	public void ArcHandleFindsTheTangentsThroughAPointAndAlongADirection()
	{
		ICurveGeometry circle = new ArcHandle(new Point3d(1, 2, 0), Vector3d.ZAxis, 2);
		// (5, 2) is 4 from the center, so each radius to a contact makes 60° with the x axis,
		// since cos = 2/4. That gives (1 + 2cos60°, 2 ± 2sin60°) = (2, 2 ± √3).
		AssertContacts(circle.IntersectPoint(new Point3d(5, 2, 0)), new Point3d(2, 2 + Math.Sqrt(3), 0), new Point3d(2, 2 - Math.Sqrt(3), 0));
		Assert.Empty(circle.IntersectPoint(new Point3d(2, 2, 0)));
		// Along (1, 1) the contacts sit where the radius is perpendicular to that direction, at
		// center ± 2·(-1, 1)/√2.
		AssertContacts(circle.IntersectDirection(new Vector3d(1, 1, 0)), new Point3d(1 - Math.Sqrt(2), 2 + Math.Sqrt(2), 0), new Point3d(1 + Math.Sqrt(2), 2 - Math.Sqrt(2), 0));
	}

	[Fact]
	public void EllipseArcHandleFromAxesOrConjugateSemiDiameters()
	{
		TangentArcSolverTests.AssertTheEllipse(new EllipseArcHandle(TangentArcSolverTests.Center, TangentArcSolverTests.Major, TangentArcSolverTests.Minor, 5, 2).Curve());
		// Two opposite points of the test ellipse, and one a quarter turn of parameter from them,
		// must give the same ellipse.
		TangentArcSolverTests.AssertTheEllipse(new EllipseArcHandle(TangentArcSolverTests.At(0.3), TangentArcSolverTests.At(0.3 + Math.PI), TangentArcSolverTests.At(0.3 + Math.PI / 2)).Curve());
		// Three points on the x axis must be refused.
		ArgumentException error = Assert.Throws<ArgumentException>(() => new EllipseArcHandle(new Point3d(0, 0, 0), new Point3d(2, 0, 0), new Point3d(3, 0, 0)));
		Assert.Equal("Los tres puntos no dan dos semidiámetros conjugados de una elipse.", error.Message);
	}

	[Fact]
	public void EllipseArcHandleFromFivePoints()
	{
		Func<double, Point3d> at = TangentArcSolverTests.At;
		TangentArcSolverTests.AssertTheEllipse(new EllipseArcHandle(at(0.3), at(1.4), at(2.5), at(3.9), at(5.2)).Curve());
		Func<double, Point3d> circle = t => new Point3d(Math.Cos(t), Math.Sin(t), 0);
		// Five points of a unit circle must be refused.
		ArgumentException error = Assert.Throws<ArgumentException>(() => new EllipseArcHandle(circle(0.1), circle(1), circle(2), circle(3), circle(4)));
		Assert.Equal("Los cinco puntos no están sobre una elipse.", error.Message);
	}

	[Fact]
	public void EllipseArcHandleFromASplineKeepsTheSplinesSideOfTheEllipse()
	{
		EllipseArcHandle handle = new EllipseArcHandle(EllipseSpline());
		EllipticalArc3d ellipse = (EllipticalArc3d)handle.Curve();
		TangentArcSolverTests.AssertTheEllipse(ellipse);
		// The angle of At(t) about the found center, measured from its major axis toward its minor
		// axis, shifted into [0, 2π).
		Func<double, double> angle = t =>
		{
			Vector3d offset = TangentArcSolverTests.At(t) - ellipse.Center;
			double value = Math.Atan2(offset.DotProduct(ellipse.MinorAxis), offset.DotProduct(ellipse.MajorAxis));
			return value < 0 ? value + 2 * Math.PI : value;
		};
		Func<string, double> field = name => (double)typeof(EllipseArcHandle).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(handle);
		double start = field("startAngle"), end = field("endAngle");
		// The handle may run either way along the ellipse, so either pairing of its private angles
		// with the spline's ends passes.
		Assert.True(Math.Abs(start - angle(0.2)) + Math.Abs(end - angle(2.2)) < 1E-06 || Math.Abs(start - angle(2.2)) + Math.Abs(end - angle(0.2)) < 1E-06);
		// value - start lies in (-2π, 2π), so adding 4π keeps the remainder in [0, 2π).
		Func<double, double> sweep = value => (value - start + 4 * Math.PI) % (2 * Math.PI);
		// At(1.2) lies within the spline's run, so it must come before the end, which rules out
		// the other side of the ellipse.
		Assert.True(sweep(angle(1.2)) < sweep(end));
		// y = (x - 2)² with its true end slopes -4 and 4 is a parabola, which must be refused.
		ArgumentException error = Assert.Throws<ArgumentException>(() => new EllipseArcHandle(PlaneSpline(x => (x - 2) * (x - 2), new Vector3d(1, -4, 0), new Vector3d(1, 4, 0))));
		Assert.Equal("La spline no sigue una elipse.", error.Message);
	}

	[Fact]
	public void SplineClassesAnswerOnTheSpline()
	{
		foreach (ICurveGeometry spline in new ICurveGeometry[] { new SplineArcFitter(EllipseSpline()), new CurveArcBuilder(EllipseSpline()) })
		{
			Point3d outside = new Point3d(10, 10, 0);
			Point3d nearest = spline.GetClosestPoint(outside);
			Assert.All(spline.GetSamplePoints(500), sample => Assert.True(sample.DistanceTo(outside) >= nearest.DistanceTo(outside) - 1E-09));
			Assert.Equal(0, spline.GetTangentLine(outside).Direction.DotProduct(nearest.GetVectorTo(outside)), 6);
			// The point lies on the ellipse tangent at 1.2, and exactly one tangent from it is
			// expected to touch the spline.
			LinePointPair tangent = Assert.Single(spline.IntersectPoint(TangentArcSolverTests.At(1.2) + TangentArcSolverTests.TangentAt(1.2)));
			Assert.Equal(0, spline.GetClosestPoint(tangent.GetPoint()).DistanceTo(tangent.GetPoint()), 6);
			Assert.Equal(0, tangent.GetPoint().DistanceTo(TangentArcSolverTests.At(1.2)), 3);
		}
	}

	[Fact]
	public void SplineArcFitterRefusesASplineThatItsArcDoesNotReachBothEnds()
	{
		// The fit points (0,0), (1,1), (2,0), (3,-1), (4,0), with both end tangents along x, make
		// an S shape that the fitter must refuse.
		Spline s = PlaneSpline(x => x == 1 ? 1 : x == 3 ? -1 : 0, Vector3d.XAxis, Vector3d.XAxis);
		Assert.Equal("La spline está abierta: el arco no llega a sus dos extremos", Assert.Throws<ArgumentException>(() => new SplineArcFitter(s)).Message);
	}
}
