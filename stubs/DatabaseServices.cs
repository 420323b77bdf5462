// Stands in for AutoCAD's .NET API (Autodesk.AutoCAD.DatabaseServices), which only runs inside AutoCAD:
// holds only what CadGlyphs calls, with plain geometry written for it.
using System;
using Autodesk.AutoCAD.Geometry;

namespace Autodesk.AutoCAD.DatabaseServices
{
	public sealed class CustomObjectSnapMode
	{
		// The size of osnap glyphs, in pixels.
		public static int GlyphSize { get; set; } = 5;
	}

	public abstract class Curve : IDisposable
	{
		public abstract double EndParam { get; }

		internal abstract double StartParam { get; }

		internal abstract Point3d PointAt(double param);

		// The length from the start, summed over short chords.
		public double GetDistanceAtParameter(double value)
		{
			double length = 0, step = (value - this.StartParam) / 4096;
			for (int i = 0; i < 4096; i++)
			{
				length += this.PointAt(this.StartParam + i * step).DistanceTo(this.PointAt(this.StartParam + (i + 1) * step));
			}
			return length;
		}

		/// <summary>
		/// Dispose does nothing in this stub, whereas AutoCAD's database objects release the native
		/// object they wrap.
		/// </summary>
		public void Dispose()
		{
		}
	}

	public sealed class Circle
	{
		public Point3d Center { get; set; }

		public Vector3d Normal { get; set; }

		public double Radius { get; set; }
	}

	// Its parameter t gives the point Center + MajorAxis cos t + MinorAxis sin t; an angle is measured
	// at the center from MajorAxis.
	public sealed class Ellipse : Curve
	{
		public Ellipse(Point3d center, Vector3d unitNormal, Vector3d majorAxis, double radiusRatio, double startAngle, double endAngle)
		{
			this.Center = center;
			this.MajorAxis = majorAxis;
			this.MinorAxis = unitNormal.GetNormal().CrossProduct(majorAxis) * radiusRatio;
			this.StartAngle = startAngle;
			this.EndAngle = endAngle;
		}

		public Point3d Center { get; }

		public Vector3d MajorAxis { get; }

		public Vector3d MinorAxis { get; }

		public double MajorRadius => this.MajorAxis.Length;

		public double MinorRadius => this.MinorAxis.Length;

		public double StartAngle { get; }

		public double EndAngle { get; }

		public override double EndParam
		{
			get
			{
				double end = Ellipse.Positive(Math.Atan2(this.MajorRadius * Math.Sin(this.EndAngle), this.MinorRadius * Math.Cos(this.EndAngle)));
				return end > this.StartParam ? end : end + 2 * Math.PI;
			}
		}

		internal override double StartParam => Ellipse.Positive(Math.Atan2(this.MajorRadius * Math.Sin(this.StartAngle), this.MinorRadius * Math.Cos(this.StartAngle)));

		public double GetParameterAtPoint(Point3d point)
		{
			Vector3d offset = point - this.Center;
			return Ellipse.Positive(Math.Atan2(offset.DotProduct(this.MinorAxis) / (this.MinorRadius * this.MinorRadius), offset.DotProduct(this.MajorAxis) / (this.MajorRadius * this.MajorRadius)));
		}

		public double GetAngleAtParameter(double value) => Ellipse.Positive(Math.Atan2(this.MinorRadius * Math.Sin(value), this.MajorRadius * Math.Cos(value)));

		internal override Point3d PointAt(double param) => this.Center + this.MajorAxis * Math.Cos(param) + this.MinorAxis * Math.Sin(param);

		private static double Positive(double angle) => angle < 0 ? angle + 2 * Math.PI : angle;
	}

	public sealed class Spline : Curve
	{
		private readonly NurbCurve3d curve;

		/// <summary>
		/// This stub ignores the order and the fit tolerance and always builds a cubic through
		/// every fit point, whereas AutoCAD builds a spline of the given order, fitted within the
		/// given tolerance.
		/// </summary>
		public Spline(Point3dCollection points, Vector3d startTangent, Vector3d endTangent, int order, double fitTolerance)
		{
			this.FitData = new FitData(points, startTangent, endTangent);
			this.curve = new NurbCurve3d(points, startTangent, endTangent, true, true);
		}

		/// <summary>
		/// HasFitData and IsPeriodic are fixed values in this stub, whereas AutoCAD reports them
		/// from the spline itself.
		/// </summary>
		public bool HasFitData => true;

		public FitData FitData { get; }

		public bool IsPeriodic => false;

		public bool Closed
		{
			get
			{
				Point3dCollection points = this.FitData.GetFitPoints();
				return points[0].DistanceTo(points[points.Count - 1]) == 0;
			}
		}

		public NurbsData NurbsData => new NurbsData(this.curve);

		public override double EndParam => this.curve.EndParameter;

		internal override double StartParam => this.curve.StartParameter;

		public Point3d GetControlPointAt(int index) => this.curve.ControlPointAt(index);

		internal override Point3d PointAt(double param) => this.curve.EvaluatePoint(param);
	}

	public sealed class FitData
	{
		private readonly Point3d[] points;

		internal FitData(Point3dCollection points, Vector3d startTangent, Vector3d endTangent)
		{
			this.points = new Point3d[points.Count];
			points.CopyTo(this.points, 0);
			this.StartTangent = startTangent;
			this.EndTangent = endTangent;
		}

		public Vector3d StartTangent { get; }

		public Vector3d EndTangent { get; }

		public bool TangentsExist => this.StartTangent.Length > 0 || this.EndTangent.Length > 0;

		public Point3dCollection GetFitPoints() => new Point3dCollection(this.points);
	}

	public sealed class NurbsData
	{
		private readonly NurbCurve3d curve;

		internal NurbsData(NurbCurve3d curve)
		{
			this.curve = curve;
		}

		public int Degree => this.curve.Degree;

		public bool Rational => Array.Exists(this.curve.Weights, weight => weight != 1);

		public bool Periodic => false;

		public DoubleCollection GetKnots() => new DoubleCollection(this.curve.Knots);

		public DoubleCollection GetWeights() => new DoubleCollection(this.curve.Weights);

		public Point3dCollection GetControlPoints() => new Point3dCollection(this.curve.Points);
	}
}
