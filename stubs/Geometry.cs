// Stands in for AutoCAD's .NET API (Autodesk.AutoCAD.Geometry), which only runs inside AutoCAD:
// holds only what CadGlyphs calls, with plain geometry written for it.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Autodesk.AutoCAD.Geometry
{
	public struct Point2d
	{
		public Point2d(double x, double y)
		{
			this.X = x;
			this.Y = y;
		}

		public double X { get; }

		public double Y { get; }
	}

	public struct Point3d
	{
		public Point3d(double x, double y, double z)
		{
			this.X = x;
			this.Y = y;
			this.Z = z;
		}

		public double X { get; }

		public double Y { get; }

		public double Z { get; }

		public Vector3d GetVectorTo(Point3d point) => point - this;

		public double DistanceTo(Point3d point) => (point - this).Length;

		public Point3d Add(Vector3d vector) => this + vector;

		public Point3d TransformBy(Matrix3d transform) => Point3d.Origin + transform.Apply(this - Point3d.Origin, 1);

		public static Point3d Origin => new Point3d(0, 0, 0);

		public static Point3d operator +(Point3d point, Vector3d vector) => new Point3d(point.X + vector.X, point.Y + vector.Y, point.Z + vector.Z);

		public static Point3d operator -(Point3d point, Vector3d vector) => point + -vector;

		public static Vector3d operator -(Point3d a, Point3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
	}

	public struct Vector3d
	{
		public Vector3d(double x, double y, double z)
		{
			this.X = x;
			this.Y = y;
			this.Z = z;
		}

		public double X { get; }

		public double Y { get; }

		public double Z { get; }

		public static Vector3d XAxis => new Vector3d(1, 0, 0);

		public static Vector3d YAxis => new Vector3d(0, 1, 0);

		public static Vector3d ZAxis => new Vector3d(0, 0, 1);

		public double Length => Math.Sqrt(this.DotProduct(this));

		public bool IsZeroLength(Tolerance tolerance) => this.Length <= tolerance.EqualVector;

		public bool IsParallelTo(Vector3d vector, Tolerance tolerance) => this.GetNormal().CrossProduct(vector.GetNormal()).Length <= tolerance.EqualVector;

		public bool IsPerpendicularTo(Vector3d vector, Tolerance tolerance) => Math.Abs(this.GetNormal().DotProduct(vector.GetNormal())) <= tolerance.EqualVector;

		public Vector3d GetNormal() => this * (1 / this.Length);

		public Vector3d MultiplyBy(double value) => this * value;

		public double GetAngleTo(Vector3d vector) => Math.Acos(Math.Max(-1, Math.Min(1, this.GetNormal().DotProduct(vector.GetNormal()))));

		public double DotProduct(Vector3d vector) => this.X * vector.X + this.Y * vector.Y + this.Z * vector.Z;

		public Vector3d CrossProduct(Vector3d vector) => new Vector3d(this.Y * vector.Z - this.Z * vector.Y, this.Z * vector.X - this.X * vector.Z, this.X * vector.Y - this.Y * vector.X);

		public Vector3d GetPerpendicularVector() => (Math.Abs(this.X) < 0.015625 && Math.Abs(this.Y) < 0.015625 ? Vector3d.YAxis : Vector3d.ZAxis).CrossProduct(this);

		public Vector3d TransformBy(Matrix3d transform) => transform.Apply(this, 0);

		public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);

		public static Vector3d operator -(Vector3d a, Vector3d b) => a + -b;

		public static Vector3d operator -(Vector3d vector) => vector * -1;

		public static Vector3d operator *(Vector3d vector, double value) => new Vector3d(vector.X * value, vector.Y * value, vector.Z * value);
	}

	public struct Tolerance
	{
		public Tolerance(double equalVector, double equalPoint)
		{
			this.EqualVector = equalVector;
			this.EqualPoint = equalPoint;
		}

		public double EqualVector { get; }

		public double EqualPoint { get; }
	}

	// An affine transform: the columns of its three rows are the images of X, Y, Z and the translation.
	public struct Matrix3d
	{
		private readonly Vector3d x;

		private readonly Vector3d y;

		private readonly Vector3d z;

		private readonly Vector3d t;

		private Matrix3d(Vector3d x, Vector3d y, Vector3d z, Vector3d t)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.t = t;
		}

		public static Matrix3d Identity => new Matrix3d(Vector3d.XAxis, Vector3d.YAxis, Vector3d.ZAxis, new Vector3d());

		public static Matrix3d PlaneToWorld(Plane plane) => new Matrix3d(plane.XAxis, plane.YAxis, plane.Normal, plane.PointOnPlane - Point3d.Origin);

		public static Matrix3d WorldToPlane(Plane plane)
		{
			Vector3d u = plane.XAxis, v = plane.YAxis, n = plane.Normal, o = plane.PointOnPlane - Point3d.Origin;
			return new Matrix3d(new Vector3d(u.X, v.X, n.X), new Vector3d(u.Y, v.Y, n.Y), new Vector3d(u.Z, v.Z, n.Z), new Vector3d(-u.DotProduct(o), -v.DotProduct(o), -n.DotProduct(o)));
		}

		internal Vector3d Apply(Vector3d vector, double w) => this.x * vector.X + this.y * vector.Y + this.z * vector.Z + this.t * w;
	}

	public sealed class Interval
	{
		internal Interval(double lowerBound, double upperBound)
		{
			this.LowerBound = lowerBound;
			this.UpperBound = upperBound;
		}

		public double LowerBound { get; }

		public double UpperBound { get; }
	}

	public abstract class Entity3d : IDisposable
	{
		/// <summary>
		/// Dispose does nothing in this stub, whereas AutoCAD's geometry entities release the
		/// native object they wrap.
		/// </summary>
		public void Dispose()
		{
		}

		public abstract Entity3d TransformBy(Matrix3d transform);
	}

	public sealed class Plane : Entity3d
	{
		public Plane(Point3d origin, Vector3d normal)
		{
			this.PointOnPlane = origin;
			this.Normal = normal.GetNormal();
		}

		public Plane(Point3d pointU, Point3d origin, Point3d pointV) : this(origin, (pointU - origin).CrossProduct(pointV - origin))
		{
		}

		public Point3d PointOnPlane { get; private set; }

		public Vector3d Normal { get; private set; }

		internal Vector3d XAxis => this.Normal.GetPerpendicularVector().GetNormal();

		internal Vector3d YAxis => this.Normal.CrossProduct(this.XAxis);

		public override Entity3d TransformBy(Matrix3d transform)
		{
			Vector3d u = this.XAxis.TransformBy(transform), v = this.YAxis.TransformBy(transform);
			this.PointOnPlane = this.PointOnPlane.TransformBy(transform);
			this.Normal = u.CrossProduct(v).GetNormal();
			return this;
		}
	}

	public abstract class Curve3d : Entity3d
	{
		public abstract Point3d EvaluatePoint(double param);

		public abstract Interval GetInterval();
	}

	public sealed class Line3d : Curve3d
	{
		public Line3d(Point3d point, Vector3d vector)
		{
			this.PointOnLine = point;
			this.Direction = vector.GetNormal();
		}

		public Point3d PointOnLine { get; private set; }

		public Vector3d Direction { get; private set; }

		public override Point3d EvaluatePoint(double param) => this.PointOnLine + this.Direction * param;

		public override Interval GetInterval() => new Interval(double.NegativeInfinity, double.PositiveInfinity);

		public override Entity3d TransformBy(Matrix3d transform)
		{
			this.PointOnLine = this.PointOnLine.TransformBy(transform);
			this.Direction = this.Direction.TransformBy(transform).GetNormal();
			return this;
		}
	}

	// A circle, or the arc from its reference vector through endAngle about its normal.
	public sealed class CircularArc3d : Curve3d
	{
		private Vector3d reference;

		private double endAngle = 2 * Math.PI;

		public CircularArc3d() : this(Point3d.Origin, Vector3d.ZAxis, 1)
		{
		}

		public CircularArc3d(Point3d center, Vector3d normal, double radius)
		{
			this.Center = center;
			this.Normal = normal.GetNormal();
			this.Radius = radius;
			this.reference = this.Normal.GetPerpendicularVector().GetNormal();
		}

		public CircularArc3d(Point3d point1, Point3d point2, Point3d point3)
		{
			Vector3d a = point2 - point1, b = point3 - point1, n = a.CrossProduct(b);
			this.Center = point1 + (b.CrossProduct(n) * a.DotProduct(a) + n.CrossProduct(a) * b.DotProduct(b)) * (0.5 / n.DotProduct(n));
			this.Normal = n.GetNormal();
			this.Radius = point1.DistanceTo(this.Center);
			this.reference = (point1 - this.Center).GetNormal();
			Vector3d last = point3 - this.Center;
			this.endAngle = Math.Atan2(this.reference.CrossProduct(last).DotProduct(this.Normal), this.reference.DotProduct(last));
			this.endAngle += this.endAngle < 0 ? 2 * Math.PI : 0;
		}

		public Point3d Center { get; private set; }

		public Vector3d Normal { get; private set; }

		public double Radius { get; private set; }

		public override Point3d EvaluatePoint(double param) => this.Center + (this.reference * Math.Cos(param) + this.Normal.CrossProduct(this.reference) * Math.Sin(param)) * this.Radius;

		public override Interval GetInterval() => new Interval(0, this.endAngle);

		public override Entity3d TransformBy(Matrix3d transform)
		{
			Vector3d side = this.Normal.CrossProduct(this.reference).TransformBy(transform);
			this.reference = this.reference.TransformBy(transform);
			this.Center = this.Center.TransformBy(transform);
			this.Radius *= this.reference.Length;
			this.Normal = this.reference.CrossProduct(side).GetNormal();
			this.reference = this.reference.GetNormal();
			return this;
		}
	}

	public sealed class EllipticalArc3d : Curve3d
	{
		public EllipticalArc3d() : this(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis, 1, 1)
		{
		}

		public EllipticalArc3d(Point3d center, Vector3d majorAxis, Vector3d minorAxis, double majorRadius, double minorRadius)
		{
			this.Center = center;
			this.MajorAxis = majorAxis.GetNormal();
			this.MinorAxis = minorAxis.GetNormal();
			this.MajorRadius = majorRadius;
			this.MinorRadius = minorRadius;
			this.EndAngle = 2 * Math.PI;
		}

		public Point3d Center { get; private set; }

		public Vector3d MajorAxis { get; private set; }

		public Vector3d MinorAxis { get; private set; }

		public double MajorRadius { get; private set; }

		public double MinorRadius { get; private set; }

		public double StartAngle { get; }

		public double EndAngle { get; }

		public Vector3d Normal => this.MajorAxis.CrossProduct(this.MinorAxis).GetNormal();

		public override Point3d EvaluatePoint(double param) => this.Center + this.MajorAxis * (this.MajorRadius * Math.Cos(param)) + this.MinorAxis * (this.MinorRadius * Math.Sin(param));

		public override Interval GetInterval() => new Interval(this.StartAngle, this.EndAngle);

		public override Entity3d TransformBy(Matrix3d transform)
		{
			Vector3d major = this.MajorAxis.TransformBy(transform) * this.MajorRadius, minor = this.MinorAxis.TransformBy(transform) * this.MinorRadius;
			this.Center = this.Center.TransformBy(transform);
			this.MajorAxis = major.GetNormal();
			this.MinorAxis = minor.GetNormal();
			this.MajorRadius = major.Length;
			this.MinorRadius = minor.Length;
			return this;
		}
	}

	// A rational B-spline, evaluated by de Boor's algorithm on its weighted control points.
	public sealed class NurbCurve3d : Curve3d
	{
		internal readonly int Degree;

		internal readonly double[] Knots;

		internal readonly Point3d[] Points;

		internal readonly double[] Weights;

		public NurbCurve3d(int degree, KnotCollection knots, Point3dCollection controlPoints, bool isPeriodic) : this(degree, knots, controlPoints, null, isPeriodic)
		{
		}

		public NurbCurve3d(int degree, KnotCollection knots, Point3dCollection controlPoints, DoubleCollection weights, bool isPeriodic)
		{
			this.Degree = degree;
			this.Knots = new List<double>(knots).ToArray();
			this.Points = new List<Point3d>(controlPoints).ToArray();
			this.Weights = weights != null ? new List<double>(weights).ToArray() : Array.ConvertAll(this.Points, point => 1.0);
		}

		// Only the first and last vectors are read: the tangents at the ends.
		public NurbCurve3d(Point3dCollection fitPoints, Vector3dCollection firstDerivatives, bool isPeriodic) : this(fitPoints, firstDerivatives[0], firstDerivatives[firstDerivatives.Count - 1], true, true)
		{
		}

		// A plain interpolation: one cubic piece a knot span between fit points, with the tangents of
		// Catmull-Rom inside and the given ones, scaled by the end chords, at the ends.
		public NurbCurve3d(Point3dCollection fitPoints, Vector3d startTangent, Vector3d endTangent, bool startTangentDefined, bool endTangentDefined)
		{
			// In this stub, fit point i always sits at parameter i, so nine fit points give
			// parameters 0 to 8, and the knots are whole numbers. AutoCAD's interpolation through
			// fit points does not tie the parameters to whole numbers.
			int n = fitPoints.Count - 1;
			Vector3d[] tangents = new Vector3d[n + 1];
			for (int i = 1; i < n; i++)
			{
				tangents[i] = (fitPoints[i + 1] - fitPoints[i - 1]) * 0.5;
			}
			tangents[0] = startTangentDefined && startTangent.Length > 0 ? startTangent.GetNormal() * fitPoints[0].DistanceTo(fitPoints[1]) : fitPoints[1] - fitPoints[0];
			tangents[n] = endTangentDefined && endTangent.Length > 0 ? endTangent.GetNormal() * fitPoints[n - 1].DistanceTo(fitPoints[n]) : fitPoints[n] - fitPoints[n - 1];
			this.Degree = 3;
			this.Points = new Point3d[3 * n + 1];
			this.Weights = new double[3 * n + 1];
			this.Knots = new double[3 * n + 5];
			for (int i = 0; i <= 3 * n; i++)
			{
				int piece = i / 3;
				this.Points[i] = i % 3 == 0 ? fitPoints[piece] : i % 3 == 1 ? fitPoints[piece] + tangents[piece] * (1.0 / 3) : fitPoints[piece + 1] - tangents[piece + 1] * (1.0 / 3);
				this.Weights[i] = 1;
			}
			for (int k = 0; k < this.Knots.Length; k++)
			{
				this.Knots[k] = Math.Min(n, Math.Max(0, (k - 1) / 3));
			}
		}

		public double StartParameter => this.Knots[this.Degree];

		public double EndParameter => this.Knots[this.Points.Length];

		public Point3d ControlPointAt(int index) => this.Points[index];

		public override Point3d EvaluatePoint(double param)
		{
			int p = this.Degree, span = p;
			while (span < this.Points.Length - 1 && this.Knots[span + 1] <= param)
			{
				span++;
			}
			Vector3d[] points = new Vector3d[p + 1];
			double[] weights = new double[p + 1];
			for (int j = 0; j <= p; j++)
			{
				weights[j] = this.Weights[span - p + j];
				points[j] = (this.Points[span - p + j] - Point3d.Origin) * weights[j];
			}
			for (int r = 1; r <= p; r++)
			{
				for (int j = p; j >= r; j--)
				{
					int i = span - p + j;
					double alpha = (param - this.Knots[i]) / (this.Knots[i + p - r + 1] - this.Knots[i]);
					points[j] = points[j - 1] * (1 - alpha) + points[j] * alpha;
					weights[j] = weights[j - 1] * (1 - alpha) + weights[j] * alpha;
				}
			}
			return Point3d.Origin + points[p] * (1 / weights[p]);
		}

		public override Interval GetInterval() => new Interval(this.StartParameter, this.EndParameter);

		public override Entity3d TransformBy(Matrix3d transform)
		{
			for (int i = 0; i < this.Points.Length; i++)
			{
				this.Points[i] = this.Points[i].TransformBy(transform);
			}
			return this;
		}
	}

	public sealed class Point3dCollection : Collection<Point3d>
	{
		public Point3dCollection()
		{
		}

		public Point3dCollection(Point3d[] points) : base(new List<Point3d>(points))
		{
		}
	}

	public sealed class Vector3dCollection : Collection<Vector3d>
	{
		public Vector3dCollection(int capacity) : base(new List<Vector3d>(capacity))
		{
		}

		public new int Add(Vector3d value)
		{
			base.Add(value);
			return this.Count - 1;
		}
	}

	public sealed class KnotCollection : Collection<double>
	{
		public new int Add(double value)
		{
			base.Add(value);
			return this.Count - 1;
		}
	}

	public sealed class DoubleCollection : Collection<double>
	{
		public DoubleCollection(double[] values) : base(new List<double>(values))
		{
		}

		public new DoubleCollectionEnumerator GetEnumerator() => new DoubleCollectionEnumerator(this);
	}

	public sealed class DoubleCollectionEnumerator
	{
		private readonly DoubleCollection collection;

		private int index = -1;

		internal DoubleCollectionEnumerator(DoubleCollection collection)
		{
			this.collection = collection;
		}

		public double Current => this.collection[this.index];

		public bool MoveNext() => ++this.index < this.collection.Count;
	}
}
