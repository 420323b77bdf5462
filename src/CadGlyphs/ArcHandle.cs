using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System;

namespace CadGlyphs
{
	public sealed class ArcHandle : ICurveGeometry, IDisposable
	{
		private const double HalfPi = 1.5707963267948966;

		private const double TwoPi = 6.283185307179586;

		private CircularArc3d arc;

		private Tolerance tolerance = new Tolerance(1E-06, 1E-06);

		public ArcHandle()
		{
			this.arc = new CircularArc3d();
		}

		public ArcHandle(CircularArc3d arc)
		{
			this.arc = new CircularArc3d(arc.Center, arc.Normal, arc.Radius);
		}

		public ArcHandle(Point3d center, Vector3d normVec, double radius)
		{
			this.arc = new CircularArc3d(center, normVec, radius);
		}

		public ArcHandle(Point3d ptP1, Point3d ptP2, Point3d ptP3)
		{
			CircularArc3d circularArc3d = new CircularArc3d(ptP1, ptP2, ptP3);
			this.arc = new CircularArc3d(circularArc3d.Center, circularArc3d.Normal, circularArc3d.Radius);
		}

		public ArcHandle(Circle circle)
		{
			this.arc = new CircularArc3d(circle.Center, circle.Normal, circle.Radius);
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
