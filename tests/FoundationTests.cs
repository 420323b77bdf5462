/*
 * Checks the small building blocks: Matrix sizes and their bounds, MatrixSolver on a 2×2 system,
 * and TransitionCurve's refusal of zero arguments. It also checks the square and triangle grip
 * glyphs, drawn through the stub ViewportDraw, comparing their recorded lines end by end.
 */
using System;
using System.Reflection;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.GraphicsInterface;
using CadGlyphs;
using Xunit;

public class FoundationTests
{
	[Fact]
	public void MatrixKeepsItsSizeAndRefusesBadDimensions()
	{
		Matrix wide = new Matrix(2, 3);
		Assert.Equal(2, wide.NRows());
		Assert.Equal(3, wide.NCols());
		Assert.False(wide.IsSquare());
		Matrix copy = new Matrix(new Matrix(new double[,] { { 1, 2 }, { 3, 4 } }));
		Assert.True(copy.IsSquare());
		// Indexing is [row, column], so row 1, column 0 of the source array is 3.
		Assert.Equal(3, copy[1, 0]);
		Assert.Equal(1.5, new Matrix(3, 3, 1.5)[2, 2]);
		Assert.Throws<ArgumentOutOfRangeException>(() => new Matrix(0, 2));
		// 101 columns must be refused, as must 0 rows.
		Assert.Throws<ArgumentOutOfRangeException>(() => new Matrix(2, 101));
		// The 2×3 matrix is refused, since the solver takes a square one.
		Assert.Throws<ArgumentException>(() => new MatrixSolver(wide, new DoubleVector(2), true));
	}

	// 2·x0 + x1 = 4 and x1 = 1, the first row needing a swap, solved on the kept factors and on fresh ones.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void MatrixSolverSolvesItsSystem(bool factor)
	{
		DoubleVector rhs = new DoubleVector(2);
		rhs[0] = 1;
		rhs[1] = 4;
		MatrixSolver solver = new MatrixSolver(new Matrix(new double[,] { { 0, 1 }, { 2, 1 } }), rhs, factor);
		// The solution is read from the private field x by reflection.
		DoubleVector x = (DoubleVector)typeof(MatrixSolver).GetField("x", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(solver);
		Assert.Equal(1.5, x[0], 9);
		Assert.Equal(1, x[1], 9);
	}

	[Theory]
	[InlineData(0, 1, 1, "El período no puede ser cero.")]
	[InlineData(1, 0, 1, "El espaciado entre 1 y 2 no puede ser cero.")]
	[InlineData(1, 1, 0, "El espaciado entre 2 y 3 no puede ser cero.")]
	public void TransitionCurveRefusesZeroSpacingWithItsMessage(double period, double space12, double space23, string message)
	{
		// Each zero among the last three arguments brings its own message.
		Assert.Equal(message, Assert.Throws<ArgumentException>(() => new TransitionCurve(1, 2, period, space12, space23)).Message);
		// Nonzero values must construct without throwing.
		new TransitionCurve(1, 2, 3, 4, 5);
	}

	[Fact]
	public void SquareGlyphDrawsAroundItsPoint()
	{
		ViewportGeometry lines = Draw(new SquareGripGlyph(), 6, 0.275);
		// The first line is the left edge at x = 10 - 0.275, across the full height. The fifth
		// runs from inside the square to the point itself.
		AssertLine(lines, 0, 9.725, 19.725, 9.725, 20.275);
		AssertLine(lines, 4, 9.925, 20, 10, 20);
	}

	[Fact]
	public void TriangleGlyphDrawsAVAroundItsPoint()
	{
		ViewportGeometry lines = Draw(new TriangleGripGlyph(), 4, 0.3);
		// The first two lines form a V from the upper corners down to (10, 19.7).
		AssertLine(lines, 0, 9.7, 20.3, 10, 19.7);
		AssertLine(lines, 1, 10, 19.7, 10.3, 20.3);
	}

	// Draws the glyph at (10, 20) as AutoCAD would, 10 pixels a unit, and checks that every end stays within half its width.
	private static ViewportGeometry Draw(Glyph glyph, int count, double halfWidth)
	{
		ViewportDraw vd = new ViewportDraw(10, Matrix3d.Identity);
		glyph.SetLocation(new Point3d(10, 20, 0));
		glyph.ViewportDraw(vd);
		Assert.Equal(count, vd.Geometry.Lines.Count);
		foreach (Point3d[] line in vd.Geometry.Lines)
		{
			foreach (Point3d end in line)
			{
				// This takes the larger of the x and y offsets, so each end must fall inside the
				// square of half-width halfWidth centered on (10, 20).
				Assert.InRange(Math.Max(Math.Abs(end.X - 10), Math.Abs(end.Y - 20)), 0, halfWidth + 1E-09);
			}
		}
		return vd.Geometry;
	}

	private static void AssertLine(ViewportGeometry lines, int index, double x1, double y1, double x2, double y2)
	{
		// Ends are compared in drawing order, so a line drawn reversed fails.
		Assert.Equal(0, lines.Lines[index][0].DistanceTo(new Point3d(x1, y1, 0)), 9);
		Assert.Equal(0, lines.Lines[index][1].DistanceTo(new Point3d(x2, y2, 0)), 9);
	}
}
