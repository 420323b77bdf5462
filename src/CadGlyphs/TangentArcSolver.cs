/*
 * Fits a circular arc or a conic to five conditions, each being a point on the curve, a line
 * tangent to it, or a point paired with its tangent line. The constructors that take conditions
 * load them into five point slots and five tangent slots, repeating a paired condition in slots 4
 * and 5 when fewer than five are given. When FitsCircle succeeds they store a circle through
 * points 1 to 3. Otherwise missing tangents come from BuildTangent or BuildTangentFromLines and
 * SolveConic runs; when no contact point can be found on a given line, the slots are reordered and
 * SolveFromTangents is used, followed by BuildCurve(false) if needed. Dispose releases the result
 * curve and the tangent and auxiliary lines.
 */
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System;

namespace CadGlyphs
{
	public sealed partial class TangentArcSolver : IDisposable
	{
		private const double HalfPi = Math.PI / 2;

		private const double TwoPi = 2 * Math.PI;

		/// <summary>
		/// The fitted curve; the parameterless constructor leaves it null.
		/// </summary>
		private Curve3d curve;

		/// <summary>
		/// Points on the curve, where slot n pairs with tangent n. A slot may hold a copy of
		/// another slot's point when a paired condition is repeated.
		/// </summary>
		private Point3d point1;

		private Point3d point2;

		private Point3d point3;

		private Point3d point4;

		private Point3d point5;

		/// <summary>
		/// Tangent lines for the point slots. Repeated slots share one Line3d instance, and lines
		/// passed in directly are stored rather than copied, so Dispose releases them too.
		/// </summary>
		private Line3d tangent1;

		private Line3d tangent2;

		private Line3d tangent3;

		private Line3d tangent4;

		private Line3d tangent5;

		/// <summary>
		/// Extra lines that Dispose releases along with the tangents.
		/// </summary>
		private Line3d auxLine1;

		private Line3d auxLine2;

		private Line3d auxLine3;

		private Line3d auxLine4;

		private Point3d auxPoint1;

		private Point3d auxPoint2;

		private Point3d auxPoint3;

		private Tolerance tolerance = new Tolerance(1E-06, 1E-06);

		public TangentArcSolver()
		{
			this.curve = null;
		}

		public TangentArcSolver(Point3d ptP1, Point3d ptP2, Point3d ptP3, Point3d ptP4, Point3d ptP5)
		{
			this.curve = null;
			this.point1 = ptP1;
			this.point2 = ptP2;
			this.point3 = ptP3;
			this.point4 = ptP4;
			this.point5 = ptP5;
			if (this.FitsCircle(this.point1, this.point2, this.point3, this.point4, this.point5))
			{
				// The three-point arc only supplies center, normal and radius, and is disposed
				// once the full circle is built from them.
				CircularArc3d circularArc3d = new CircularArc3d(this.point1, this.point2, this.point3);
				this.curve = new CircularArc3d(circularArc3d.Center, circularArc3d.Normal, circularArc3d.Radius);
				circularArc3d.Dispose();
				return;
			}
			// Each point's tangent is built from that point followed by the other four in cyclic
			// order; for example, tangent2 comes from P2, P3, P4, P5, P1.
			this.tangent1 = this.BuildTangent(this.point1, this.point2, this.point3, this.point4, this.point5);
			this.tangent2 = this.BuildTangent(this.point2, this.point3, this.point4, this.point5, this.point1);
			this.tangent3 = this.BuildTangent(this.point3, this.point4, this.point5, this.point1, this.point2);
			this.tangent4 = this.BuildTangent(this.point4, this.point5, this.point1, this.point2, this.point3);
			this.tangent5 = this.BuildTangent(this.point5, this.point1, this.point2, this.point3, this.point4);
			this.SolveConic();
		}

		public TangentArcSolver(LinePointPair exLine1, Point3d ptP2, Point3d ptP3, Point3d ptP4)
		{
			this.tolerance = new Tolerance(1E-06, 1E-06);
			this.curve = null;
			this.point1 = exLine1.GetPoint();
			this.point2 = ptP2;
			this.point3 = ptP3;
			this.point4 = ptP4;
			this.tangent1 = exLine1.GetLine();
			if (this.FitsCircle(this.point1, this.point2, this.point3, this.point4, this.tangent1))
			{
				CircularArc3d circularArc3d = new CircularArc3d(this.point1, this.point2, this.point3);
				this.curve = new CircularArc3d(circularArc3d.Center, circularArc3d.Normal, circularArc3d.Radius);
				circularArc3d.Dispose();
				return;
			}
			// Each remaining point gets its tangent from point 1 with its line and the other
			// points rotated; for example, tangent3 comes from P1, P3, P4, P2.
			this.tangent2 = this.BuildTangent(this.point1, this.point2, this.point3, this.point4, this.tangent1);
			this.tangent3 = this.BuildTangent(this.point1, this.point3, this.point4, this.point2, this.tangent1);
			this.tangent4 = this.BuildTangent(this.point1, this.point4, this.point2, this.point3, this.tangent1);
			// Slot 5 repeats the pair from slot 1 and shares the same Line3d.
			this.point5 = this.point1;
			this.tangent5 = this.tangent1;
			this.SolveConic();
		}

		public TangentArcSolver(LinePointPair exLine1, LinePointPair exLine2, Point3d ptP3)
		{
			this.tolerance = new Tolerance(1E-06, 1E-06);
			this.curve = null;
			this.point1 = exLine1.GetPoint();
			this.point2 = exLine2.GetPoint();
			this.point3 = ptP3;
			this.tangent1 = exLine1.GetLine();
			this.tangent2 = exLine2.GetLine();
			if (this.FitsCircle(this.point1, this.point2, this.point3, this.tangent1, this.tangent2))
			{
				CircularArc3d circularArc3d = new CircularArc3d(this.point1, this.point2, this.point3);
				this.curve = new CircularArc3d(circularArc3d.Center, circularArc3d.Normal, circularArc3d.Radius);
				circularArc3d.Dispose();
				return;
			}
			// The third point's tangent comes from the two pairs' points and lines.
			this.tangent3 = TangentArcSolver.BuildTangentFromLines(this.point1, this.point2, this.point3, this.tangent1, this.tangent2);
			// Slots 4 and 5 repeat pairs 1 and 2.
			this.point4 = this.point1;
			this.tangent4 = this.tangent1;
			this.point5 = this.point2;
			this.tangent5 = this.tangent2;
			this.SolveConic();
		}

		public TangentArcSolver(LinePointPair exLine1, LinePointPair exLine2, Line3d exLine3)
		{
			this.tolerance = new Tolerance(1E-06, 1E-06);
			this.curve = null;
			this.point1 = exLine1.GetPoint();
			this.point2 = exLine2.GetPoint();
			this.tangent1 = exLine1.GetLine();
			this.tangent2 = exLine2.GetLine();
			this.tangent3 = exLine3;
			this.point4 = this.point1;
			this.tangent4 = this.tangent1;
			this.point5 = this.point2;
			this.tangent5 = this.tangent2;
			// Looks for where the third line touches the curve and writes it into point3; the
			// result decides between the conic path and the tangent path.
			bool contactFound = TangentArcSolver.TryFindContactPoint(this.point1, this.point2, this.tangent1, this.tangent2, this.tangent3, out this.point3);
			if (!contactFound)
			{
				CurveOption curveType = this.SolveFromTangents(this.point1, this.point2, this.tangent1, this.tangent2, this.tangent3);
				if (curveType != CurveOption.General)
				{
					return;
				}
				this.BuildCurve(false);
				return;
			}
			if (this.FitsCircle(this.point1, this.point2, this.point3, this.tangent1, this.tangent2))
			{
				CircularArc3d circularArc3d = new CircularArc3d(this.point1, this.point2, this.point3);
				this.curve = new CircularArc3d(circularArc3d.Center, circularArc3d.Normal, circularArc3d.Radius);
				circularArc3d.Dispose();
				return;
			}
			this.SolveConic();
		}

		public TangentArcSolver(LinePointPair exLine1, Line3d exLine2, Line3d exLine3, Line3d exLine4)
		{
			this.tolerance = new Tolerance(1E-06, 1E-06);
			this.curve = null;
			this.point1 = exLine1.GetPoint();
			this.tangent1 = exLine1.GetLine();
			this.tangent2 = exLine2;
			this.tangent3 = exLine3;
			this.tangent4 = exLine4;
			this.point5 = this.point1;
			this.tangent5 = this.tangent1;
			bool foundSecond = this.TryFindTangentPoint(this.point1, this.tangent1, this.tangent2, this.tangent3, this.tangent4, out this.point2);
			bool foundThird = this.TryFindTangentPoint(this.point1, this.tangent1, this.tangent3, this.tangent4, this.tangent2, out this.point3);
			bool foundFourth = this.TryFindTangentPoint(this.point1, this.tangent1, this.tangent4, this.tangent2, this.tangent3, out this.point4);
			if (!foundSecond || (!foundThird || !foundFourth))
			{
				if (!foundSecond)
				{
					if (foundThird)
					{
						this.point2 = this.point3;
						Line3d swap = this.tangent3;
						this.tangent3 = this.tangent2;
						this.tangent2 = swap;
						if (!foundFourth)
						{
							this.point4 = this.point2;
							this.tangent4 = this.tangent2;
						}
					}
					else
					{
						Line3d swapFourth = this.tangent4;
						this.tangent3 = this.tangent2;
						this.tangent2 = swapFourth;
						this.point2 = this.point4;
					}
				}
				else if (!foundThird)
				{
					if (!foundFourth)
					{
						this.point4 = this.point2;
						this.tangent4 = this.tangent2;
					}
				}
				else
				{
					Line3d swapThird = this.tangent3;
					this.tangent3 = this.tangent4;
					this.tangent4 = swapThird;
					this.point4 = this.point3;
				}
				CurveOption curveType = this.SolveFromTangents(this.point1, this.point2, this.tangent1, this.tangent2, this.tangent3);
				if (curveType != CurveOption.General)
				{
					return;
				}
				this.BuildCurve(false);
				return;
			}
			if (this.FitsCircle(this.point1, this.point2, this.point3, this.tangent1, this.tangent2))
			{
				CircularArc3d circularArc3d = new CircularArc3d(this.point1, this.point2, this.point3);
				this.curve = new CircularArc3d(circularArc3d.Center, circularArc3d.Normal, circularArc3d.Radius);
				circularArc3d.Dispose();
				return;
			}
			this.SolveConic();
		}

		public TangentArcSolver(Line3d exLine1, Line3d exLine2, Line3d exLine3, Line3d exLine4, Line3d exLine5)
		{
			this.curve = null;
			this.tangent1 = exLine1;
			this.tangent2 = exLine2;
			this.tangent3 = exLine3;
			this.tangent4 = exLine4;
			this.tangent5 = exLine5;
			// Each line's contact point is sought against the other four, taken in cyclic order as
			// in the five-point constructor.
			bool found1 = this.TryFindTangentPoint(this.tangent1, this.tangent2, this.tangent3, this.tangent4, this.tangent5, out this.point1);
			bool found2 = this.TryFindTangentPoint(this.tangent2, this.tangent3, this.tangent4, this.tangent5, this.tangent1, out this.point2);
			bool found3 = this.TryFindTangentPoint(this.tangent3, this.tangent4, this.tangent5, this.tangent1, this.tangent2, out this.point3);
			bool found4 = this.TryFindTangentPoint(this.tangent4, this.tangent5, this.tangent1, this.tangent2, this.tangent3, out this.point4);
			bool found5 = this.TryFindTangentPoint(this.tangent5, this.tangent1, this.tangent2, this.tangent3, this.tangent4, out this.point5);
			if (!found1 || (!found2 || !found3 || !found4 || !found5))
			{
				Line3d swap = null;
				if (!found1)
				{
					if (!found2)
					{
						swap = this.tangent3;
						this.tangent3 = this.tangent1;
						this.tangent1 = swap;
						this.point1 = this.point3;
						this.tangent2 = this.tangent4;
						this.point2 = this.point4;
					}
					else if (!found3)
					{
						this.tangent1 = this.tangent4;
						this.point1 = this.point4;
					}
					else if (!found4)
					{
						swap = this.tangent3;
						this.tangent3 = this.tangent1;
						this.tangent1 = swap;
						this.point1 = this.point3;
						this.point4 = this.point2;
					}
					else if (!found5)
					{
						swap = this.tangent3;
						this.tangent3 = this.tangent1;
						this.tangent1 = swap;
						this.point1 = this.point3;
						this.point5 = this.point2;
					}
					else
					{
						swap = this.tangent3;
						this.tangent3 = this.tangent1;
						this.tangent1 = swap;
						this.point1 = this.point3;
					}
				}
				else if (!found2)
				{
					if (!found3)
					{
						this.tangent2 = this.tangent4;
						this.point2 = this.point4;
					}
					else if (!found4)
					{
						swap = this.tangent3;
						this.tangent3 = this.tangent2;
						this.tangent2 = swap;
						this.point2 = this.point3;
						this.point4 = this.point1;
					}
					else if (!found5)
					{
						swap = this.tangent3;
						this.tangent3 = this.tangent2;
						this.tangent2 = swap;
						this.point2 = this.point3;
						this.point5 = this.point1;
					}
					else
					{
						swap = this.tangent3;
						this.tangent3 = this.tangent2;
						this.tangent2 = swap;
						this.point2 = this.point3;
					}
				}
				else if (!found3)
				{
					if (!found4)
					{
						this.point4 = this.point1;
					}
					else if (!found5)
					{
						this.point5 = this.point1;
					}
				}
				else if (!found4)
				{
					if (!found5)
					{
						swap = this.tangent3;
						this.tangent3 = this.tangent4;
						this.tangent4 = swap;
						this.point4 = this.point3;
						this.point5 = this.point2;
					}
					else
					{
						swap = this.tangent3;
						this.tangent3 = this.tangent4;
						this.tangent4 = swap;
						this.point4 = this.point3;
					}
				}
				else
				{
					swap = this.tangent3;
					this.tangent3 = this.tangent5;
					this.tangent5 = swap;
					this.point5 = this.point3;
				}
				CurveOption curveType = this.SolveFromTangents(this.point1, this.point2, this.tangent1, this.tangent2, this.tangent3);
				if (curveType != CurveOption.General)
				{
					return;
				}
				this.BuildCurve(false);
				return;
			}
			if (this.FitsCircle(this.point1, this.point2, this.point3, this.tangent1, this.tangent2))
			{
				CircularArc3d circularArc3d = new CircularArc3d(this.point1, this.point2, this.point3);
				this.curve = new CircularArc3d(circularArc3d.Center, circularArc3d.Normal, circularArc3d.Radius);
				circularArc3d.Dispose();
				return;
			}
			this.SolveConic();
		}

		public void Dispose()
		{
			if (this.curve != null)
			{
				this.curve.Dispose();
			}
			if (this.tangent1 != null)
			{
				this.tangent1.Dispose();
			}
			if (this.tangent2 != null)
			{
				this.tangent2.Dispose();
			}
			if (this.tangent3 != null)
			{
				this.tangent3.Dispose();
			}
			if (this.tangent4 != null)
			{
				this.tangent4.Dispose();
			}
			if (this.tangent5 != null)
			{
				this.tangent5.Dispose();
			}
			if (this.auxLine1 != null)
			{
				this.auxLine1.Dispose();
			}
			if (this.auxLine2 != null)
			{
				this.auxLine2.Dispose();
			}
			if (this.auxLine3 != null)
			{
				this.auxLine3.Dispose();
			}
			if (this.auxLine4 != null)
			{
				this.auxLine4.Dispose();
			}
		}
	}
}
