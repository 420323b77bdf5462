// Does AutoCAD's part, through the stand-in in stubs/: draws the two grip glyphs, solves a conic,
// reads a spline and asks a circle for its tangents, and prints what comes back.
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using CadGlyphs;

// Runs the glyph and curve classes of CadGlyphs against the stub API and prints what they return.
// Each glyph draws into its own ViewportDraw, and the lines it recorded are printed. Points
// sampled from one known ellipse feed both the conic solver and the spline, so each printed
// center, radius and axis can be checked against that ellipse.
foreach (Glyph glyph in new Glyph[] { new SquareGripGlyph(), new TriangleGripGlyph() })
{
	// A fresh ViewportDraw for each glyph keeps each printout to that glyph's own lines; the eye
	// transform is the identity and the scale is 10 pixels a unit.
	ViewportDraw vd = new ViewportDraw(10, Matrix3d.Identity);
	glyph.SetLocation(new Point3d(10, 20, 0));
	glyph.ViewportDraw(vd);
	Console.WriteLine($"{glyph.GetType().Name} at (10, 20), 10 pixels a unit:");
	foreach (Point3d[] line in vd.Geometry.Lines)
	{
		Console.WriteLine($"  line {Show(line[0])} - {Show(line[1])}");
	}
}

// An ellipse: center (3, 2), radii 5 and 2, major axis turned 0.5 rad.
Vector3d major = new Vector3d(Math.Cos(0.5), Math.Sin(0.5), 0), minor = new Vector3d(-Math.Sin(0.5), Math.Cos(0.5), 0);
Point3d At(double t) => new Point3d(3, 2, 0) + major * (5 * Math.Cos(t)) + minor * (2 * Math.Sin(t));
// This is the derivative of At with respect to t, and it gives the spline its end tangents.
Vector3d TangentAt(double t) => major * (-5 * Math.Sin(t)) + minor * (2 * Math.Cos(t));

TangentArcSolver solver = new TangentArcSolver(At(0.3), At(1.4), At(2.5), At(3.9), At(5.2));
Console.WriteLine($"Conic through five points: {solver.GetCurveType()}, {ShowEllipse((EllipticalArc3d)solver.GetCurve())}");

Point3dCollection fitPoints = new Point3dCollection();
// These are nine points at t = 0.2, 0.45, ..., 2.2, and the end tangents below are taken at the
// first and last of them.
for (int i = 0; i <= 8; i++)
{
	fitPoints.Add(At(0.2 + i * 0.25));
}
Spline spline = new Spline(fitPoints, TangentAt(0.2), TangentAt(2.2), 4, 0);
Console.WriteLine($"EllipseArcHandle of a spline through nine of its points: {ShowEllipse((EllipticalArc3d)new EllipseArcHandle(spline).Curve())}");
SplineArcFitter fitter = new SplineArcFitter(spline);
Console.WriteLine($"SplineArcFitter of that spline: nearest point to (10, 10) {Show(fitter.GetClosestPoint(new Point3d(10, 10, 0)))}");
foreach (LinePointPair pair in fitter.IntersectDirection(Vector3d.XAxis))
{
	Console.WriteLine($"  tangent along X at {Show(pair.GetPoint())}");
}

// The point (5, 2) lies 4 from the center, twice the radius, so the tangents touch where the
// cosine is 2/4, at about (2, 3.732) and (2, 0.268).
ArcHandle circle = new ArcHandle(new Point3d(1, 2, 0), Vector3d.ZAxis, 2);
Console.WriteLine("ArcHandle, circle at (1, 2) of radius 2, tangents through (5, 2):");
foreach (LinePointPair pair in circle.IntersectPoint(new Point3d(5, 2, 0)))
{
	Console.WriteLine($"  touches at {Show(pair.GetPoint())}");
}

static string Show(Point3d point) => $"({point.X:0.###}, {point.Y:0.###})";

static string ShowEllipse(EllipticalArc3d ellipse) => $"center {Show(ellipse.Center)}, radii {ellipse.MajorRadius:0.###} and {ellipse.MinorRadius:0.###}, major axis along ({ellipse.MajorAxis.X:0.###}, {ellipse.MajorAxis.Y:0.###})";
