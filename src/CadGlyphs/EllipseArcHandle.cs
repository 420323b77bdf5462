/*
 * Wraps an EllipticalArc3d as an ICurveGeometry. The arc's start and end angles are kept in
 * separate fields, because several constructors build the wrapped curve from center, axes and
 * radii alone. Constructors accept an existing arc or Ellipse entity, explicit axes, three points
 * read as ends of conjugate semi-diameters, five points, or a Spline. The five-point and spline
 * forms hand the fitting to TangentArcSolver and throw ArgumentException unless it reports an
 * ellipse. The query members forward to CurveUtilities as ArcHandle does, using the instance
 * tolerance of 1E-06 when none is given.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System;

namespace CadGlyphs
{
	public sealed partial class EllipseArcHandle : ICurveGeometry, IDisposable
	{
		private const double HalfPi = Math.PI / 2;

		/// <summary>
		/// Angles of the arc's ends, kept apart from the curve; constructors with no source arc
		/// leave both at 0.
		/// </summary>
		private double startAngle;

		private double endAngle;

		private EllipticalArc3d ellipticalArc;

		private Tolerance tolerance = new Tolerance(1E-06, 1E-06);

		public EllipseArcHandle()
		{
			this.ellipticalArc = new EllipticalArc3d();
			this.startAngle = 0;
			this.endAngle = 0;
		}

		public EllipseArcHandle(EllipticalArc3d exArc)
		{
			// Start and end angles are not passed to the curve here but recorded in the fields
			// below.
			this.ellipticalArc = new EllipticalArc3d(exArc.Center, exArc.MajorAxis, exArc.MinorAxis, exArc.MajorRadius, exArc.MinorRadius);
			this.startAngle = exArc.StartAngle;
			this.endAngle = exArc.EndAngle;
		}

		public EllipseArcHandle(Ellipse exEllipse)
		{
			this.ellipticalArc = new EllipticalArc3d(exEllipse.Center, exEllipse.MajorAxis, exEllipse.MinorAxis, exEllipse.MajorRadius, exEllipse.MinorRadius);
			this.startAngle = exEllipse.StartAngle;
			this.endAngle = exEllipse.EndAngle;
		}

		public EllipseArcHandle(Point3d center, Vector3d xVec, Vector3d yVec, double rad1, double rad2)
		{
			this.ellipticalArc = new EllipticalArc3d(center, xVec, yVec, rad1, rad2);
			this.startAngle = 0;
			this.endAngle = 0;
		}

		public EllipseArcHandle(Point3d ptP1, Point3d ptP2, Point3d ptP3)
		{
			// P1 and P2 are taken as the ends of one diameter, so the center is their midpoint and
			// P3 marks the end of a second semi-diameter.
			Point3d center = GeometryTolerances.MidPoint(ptP1, ptP2);
			Vector3d firstVector = center.GetVectorTo(ptP1);
			Vector3d thirdVector = center.GetVectorTo(ptP3);
			// A zero-length or parallel pair of semi-diameters spans no ellipse, so these inputs
			// are rejected before any axis is built.
			if (firstVector.IsZeroLength(this.tolerance) || thirdVector.IsZeroLength(this.tolerance) || firstVector.IsParallelTo(thirdVector, this.tolerance))
			{
				throw new ArgumentException(EmbeddedResources.GetString(1089));
			}
			Vector3d majorAxis = Vector3d.XAxis;
			Vector3d minorAxis = Vector3d.XAxis;
			// Perpendicular semi-diameters are already the axes, and the longer one is the major.
			// Example: P1 (4,0,0), P2 (-4,0,0) and P3 (0,2,0) give a center at the origin, a major
			// axis (4,0,0) and a minor axis (0,2,0), with radii 4 and 2.
			if (firstVector.IsPerpendicularTo(thirdVector, this.tolerance))
			{
				majorAxis = (firstVector.Length > thirdVector.Length ? firstVector : thirdVector);
				minorAxis = (firstVector.Length > thirdVector.Length ? thirdVector : firstVector);
			}
			else
			{
				// Uses whichever of P1 and P2 lies nearer P3 as the end of the first
				// semi-diameter.
				if (ptP3.DistanceTo(ptP1) > ptP3.DistanceTo(ptP2))
				{
					firstVector = center.GetVectorTo(ptP2);
				}
				// The steps below follow Rytz's construction. projectedPoint is the foot of the
				// perpendicular from P3 onto the first semi-diameter's line, and rotatedPoint lies
				// on that perpendicular at the first semi-diameter's length from P3. The circle
				// centered midway between rotatedPoint and the center passes through both, and it
				// cuts the line from P3 through its middle at nearPoint and farPoint.
				double angle = firstVector.GetAngleTo(thirdVector);
				Point3d projectedPoint = center.Add(firstVector.GetNormal().MultiplyBy(Math.Abs(Math.Cos(angle) * thirdVector.Length)));
				Point3d rotatedPoint = ptP3.Add(ptP3.GetVectorTo(projectedPoint).GetNormal().MultiplyBy(firstVector.Length));
				Point3d middlePoint = GeometryTolerances.MidPoint(rotatedPoint, center);
				Point3d nearPoint = ptP3.Add(ptP3.GetVectorTo(middlePoint).GetNormal().MultiplyBy(ptP3.DistanceTo(middlePoint) - rotatedPoint.DistanceTo(middlePoint)));
				Point3d farPoint = ptP3.Add(ptP3.GetVectorTo(middlePoint).GetNormal().MultiplyBy(ptP3.DistanceTo(middlePoint) + rotatedPoint.DistanceTo(middlePoint)));
				// The major axis points toward nearPoint and is as long as P3's distance to
				// farPoint; the minor axis points toward farPoint, with P3's distance to nearPoint
				// as its length.
				majorAxis = center.GetVectorTo(nearPoint).GetNormal().MultiplyBy(ptP3.DistanceTo(farPoint));
				minorAxis = center.GetVectorTo(farPoint).GetNormal().MultiplyBy(ptP3.DistanceTo(nearPoint));
			}
			// Axis vectors are passed together with their lengths as the radii.
			this.ellipticalArc = new EllipticalArc3d(center, majorAxis, minorAxis, majorAxis.Length, minorAxis.Length);
			this.startAngle = 0;
			this.endAngle = 0;
		}

		public EllipseArcHandle(Point3d ptP1, Point3d ptP2, Point3d ptP3, Point3d ptP4, Point3d ptP5)
		{
			this.tolerance = new Tolerance(1E-06, 1E-06);
			// The solver fits a circle or a conic through the five points; only an ellipse result
			// is accepted.
			TangentArcSolver exGeo = new TangentArcSolver(ptP1, ptP2, ptP3, ptP4, ptP5);
			if (exGeo.IsEmpty() || exGeo.GetCurveType() != CurveOption.Ellipse)
			{
				throw new ArgumentException(EmbeddedResources.GetString(1192));
			}
			// The handle takes the solver's curve instance as its own.
			this.ellipticalArc = exGeo.GetCurve() as EllipticalArc3d;
			this.startAngle = 0;
			this.endAngle = 0;
		}

		public EllipseArcHandle(Spline spline)
		{
			this.tolerance = new Tolerance(1E-06, 1E-06);
			Plane plane = new Plane(spline.GetControlPointAt(0), spline.GetControlPointAt(1), spline.GetControlPointAt(2));
			Vector3d normal = plane.Normal;
			NurbCurve3d nurbCurve3d = null;
			// With fit data, the NURBS curve is rebuilt from the fit points, using the stored end
			// tangents when they exist. Otherwise it is rebuilt from the degree, knots, control
			// points and, for a rational spline, the weights.
			if (spline.HasFitData)
			{
				FitData fitDatum = spline.FitData;
				if (fitDatum.TangentsExist)
				{
					Vector3dCollection tangents = new Vector3dCollection(2)
					{
						fitDatum.StartTangent,
						fitDatum.EndTangent
					};
					nurbCurve3d = new NurbCurve3d(fitDatum.GetFitPoints(), tangents, spline.IsPeriodic);
				}
				else
				{
					nurbCurve3d = new NurbCurve3d(fitDatum.GetFitPoints(), new Vector3d(), new Vector3d(), false, false);
				}
			}
			else
			{
				NurbsData nurbsDatum = spline.NurbsData;
				DoubleCollection knots = nurbsDatum.GetKnots();
				KnotCollection knotCollection = new KnotCollection();
				// Knots are copied one by one because NurbCurve3d takes a KnotCollection, not the
				// DoubleCollection that NurbsData returns.
				DoubleCollectionEnumerator enumerator = knots.GetEnumerator();
				while (enumerator.MoveNext())
				{
					double knot = enumerator.Current;
					knotCollection.Add(knot);
				}
				Point3dCollection controlPoints = nurbsDatum.GetControlPoints();
				if (nurbsDatum.Rational)
				{
					DoubleCollection weights = nurbsDatum.GetWeights();
					nurbCurve3d = new NurbCurve3d(nurbsDatum.Degree, knotCollection, controlPoints, weights, nurbsDatum.Periodic);
				}
				else
				{
					nurbCurve3d = new NurbCurve3d(nurbsDatum.Degree, knotCollection, controlPoints, nurbsDatum.Periodic);
				}
			}
			// Each end point is paired with its tangent line, and the point at the middle
			// parameter is the third condition, so the solver gets both ends with their tangents
			// plus one interior point.
			Point3d startPoint = nurbCurve3d.EvaluatePoint(nurbCurve3d.StartParameter);
			Line3d startLine = new Line3d(startPoint, this.TangentDirection(startPoint, nurbCurve3d));
			LinePointPair startPair = new LinePointPair(startLine, startPoint);
			Point3d endPoint = nurbCurve3d.EvaluatePoint(nurbCurve3d.EndParameter);
			Line3d endLine = new Line3d(endPoint, this.TangentDirection(endPoint, nurbCurve3d));
			LinePointPair endPair = new LinePointPair(endLine, endPoint);
			Point3d middlePoint = nurbCurve3d.EvaluatePoint((nurbCurve3d.StartParameter + nurbCurve3d.EndParameter) * 0.5);
			TangentArcSolver solver = new TangentArcSolver(startPair, endPair, middlePoint);
			if (solver.GetCurveType() != CurveOption.Ellipse)
			{
				throw new ArgumentException(EmbeddedResources.GetString(1277));
			}
			this.ellipticalArc = solver.GetCurve() as EllipticalArc3d;
			// The full ellipse is used only to turn the two end points into angles and is disposed
			// right after.
			Ellipse ellipse = this.ToEllipse();
			double startParameter = ellipse.GetParameterAtPoint(startPoint);
			double endParameter = ellipse.GetParameterAtPoint(endPoint);
			double firstAngle = ellipse.GetAngleAtParameter(startParameter);
			double secondAngle = ellipse.GetAngleAtParameter(endParameter);
			ellipse.Dispose();
			// The two end angles bound two complementary arcs, and the one whose length is closer
			// to the spline's length supplies start and end. Example: a spline of length 5, a
			// forward arc of 5.1 and a backward arc of 20 keep firstAngle as the start and
			// secondAngle as the end.
			Ellipse forwardEllipse = this.CreateEllipse(firstAngle, secondAngle);
			Ellipse backwardEllipse = this.CreateEllipse(secondAngle, firstAngle);
			double forwardLength = forwardEllipse.GetDistanceAtParameter(forwardEllipse.EndParam);
			double backwardLength = backwardEllipse.GetDistanceAtParameter(backwardEllipse.EndParam);
			double splineLength = spline.GetDistanceAtParameter(spline.EndParam);
			if (Math.Abs(forwardLength - splineLength) < Math.Abs(backwardLength - splineLength))
			{
				this.startAngle = firstAngle;
				this.endAngle = secondAngle;
			}
			else
			{
				this.startAngle = secondAngle;
				this.endAngle = firstAngle;
			}
			forwardEllipse.Dispose();
			backwardEllipse.Dispose();
		}

		public Curve3d Curve()
		{
			return this.ellipticalArc;
		}

		public Vector3d Normal()
		{
			return this.ellipticalArc.Normal;
		}

		public Plane Plane()
		{
			return new Plane(this.ellipticalArc.Center, this.ellipticalArc.Normal);
		}

		public void TransformBy(Matrix3d transform)
		{
			this.ellipticalArc.TransformBy(transform);
		}

		public bool IsPlanar()
		{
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

		// The unit tangent of curve at point, a point on it.
		private Vector3d TangentDirection(Point3d point, NurbCurve3d curve)
		{
			return CurveUtilities.TangenteEnPunto(curve, point, this.tolerance);
		}

		private Ellipse ToEllipse()
		{
			// A full turn from 0 to 2π gives the whole ellipse.
			return this.CreateEllipse(0, 2 * Math.PI);
		}

		private Ellipse CreateEllipse(double startAngle, double endAngle)
		{
			EllipticalArc3d arc = this.ellipticalArc;
			// Ellipse takes the major axis as a vector with the semi-major length, plus the
			// minor-to-major radius ratio. So the unit major axis is multiplied by MajorRadius and
			// the radii are divided; radii 4 and 2 give a ratio of 0.5.
			return new Ellipse(arc.Center, arc.Normal, arc.MajorAxis * arc.MajorRadius, arc.MinorRadius / arc.MajorRadius, startAngle, endAngle);
		}

		public void Dispose()
		{
			// Disposes the wrapped curve, which is the same object that Curve() hands out.
			if (this.ellipticalArc != null)
			{
				this.ellipticalArc.Dispose();
			}
		}
	}
}
