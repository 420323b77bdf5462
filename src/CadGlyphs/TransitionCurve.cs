/*
 * Fits a quadratic through three stations: value 0 at parameter 0, pulse at space12/period, and
 * width at (space12+space23)/period. The constructor rejects a period or either spacing whose
 * magnitude is below MathTolerances.ZeroTolerance. It then runs PrepareParameters,
 * PrepareMatrices, PrepareVectors and PrepareResult in that order, each step reading what the one
 * before filled. The coefficients end up in vectorC and in resultA to resultC, and solved is set.
 */
using System;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;

namespace CadGlyphs
{
	public sealed partial class TransitionCurve
	{
		private const int Degree = 2;

		private double pulse;

		private double width;

		private double period;

		private double space12;

		private double space23;

		private double coefficientA;

		private double coefficientB;

		private double coefficientC;

		private double coefficientD;

		private double coefficientE;

		private Turn firstTurn;

		private Turn secondTurn;

		private Matrix matrixA;

		private Matrix matrixB;

		private string firstLabel;

		private string secondLabel;

		private double lengthA;

		private double lengthB;

		private double lengthC;

		private bool solved;

		private double parameterA;

		private double parameterB;

		private double parameterC;

		private DoubleVector vectorA;

		private DoubleVector vectorB;

		private DoubleVector vectorC;

		private double resultA;

		private double resultB;

		private double resultC;

		public TransitionCurve(double pulse1, double width1, double period, double space12, double space23)
		{
			// These checks keep the divisions below away from zero: period divides every
			// parameter, and space12 and space23 set the first two gaps between stations.
			if (Math.Abs(period) < MathTolerances.ZeroTolerance)
			{
				throw new ArgumentException(EmbeddedResources.GetString(701));
			}
			if (Math.Abs(space12) < MathTolerances.ZeroTolerance)
			{
				throw new ArgumentException(EmbeddedResources.GetString(847));
			}
			if (Math.Abs(space23) < MathTolerances.ZeroTolerance)
			{
				throw new ArgumentException(EmbeddedResources.GetString(968));
			}
			pulse = pulse1;
			width = width1;
			this.period = period;
			this.space12 = space12;
			this.space23 = space23;
			// matrixA must exist before PrepareMatrices fills it; matrixB is created there
			// instead.
			matrixA = new Matrix(3, 3);
			firstLabel = "";
			secondTurn = Turn.Straight;
			PrepareParameters();
			PrepareMatrices();
			PrepareVectors();
			PrepareResult();
		}

		// The three stations' parameters, their spacing scaled by period.
		private void PrepareParameters()
		{
			this.parameterA = 0;
			this.parameterB = this.space12 / this.period;
			this.parameterC = (this.space12 + this.space23) / this.period;
		}

		// matrixA: 1, t and t² at each station; matrixB: the values there (0, pulse and width).
		private void PrepareMatrices()
		{
			double[] stations = new double[] { this.parameterA, this.parameterB, this.parameterC };
			double[] values = new double[] { 0, this.pulse, this.width };
			this.matrixB = new Matrix(Degree + 1, 1);
			for (int i = 0; i <= Degree; i++)
			{
				for (int j = 0; j <= Degree; j++)
				{
					// Row i holds 1, t and t² at station i, since j runs over the powers 0 to
					// Degree.
					this.matrixA[i, j] = Math.Pow(stations[i], j);
				}
				this.matrixB[i, 0] = values[i];
			}
		}

		// vectorA: the stations; vectorB: the values; vectorC: the coefficients that PrepareResult finds.
		private void PrepareVectors()
		{
			this.vectorA = new DoubleVector(Degree + 1);
			this.vectorB = new DoubleVector(Degree + 1);
			this.vectorC = new DoubleVector(Degree + 1);
			for (int i = 0; i <= Degree; i++)
			{
				// Column 1 of matrixA is t itself, so this recovers the stations.
				this.vectorA[i] = this.matrixA[i, 1];
				this.vectorB[i] = this.matrixB[i, 0];
			}
		}

		// The coefficients of 1, t and t² of the curve through the stations, by divided differences.
		private void PrepareResult()
		{
			// Example with pulse 2, width 6, period 1 and both spacings 1: stations 0, 1, 2 and
			// values 0, 2, 6 give slope 2, resultC (4 - 2)/2 = 1, resultB 2 - 1*(0+1) = 1 and
			// resultA 0. The curve is then t + t², which gives 2 at 1 and 6 at 2.
			double slope = (this.vectorB[1] - this.vectorB[0]) / (this.vectorA[1] - this.vectorA[0]);
			this.resultC = ((this.vectorB[2] - this.vectorB[1]) / (this.vectorA[2] - this.vectorA[1]) - slope) / (this.vectorA[2] - this.vectorA[0]);
			this.resultB = slope - this.resultC * (this.vectorA[0] + this.vectorA[1]);
			// Evaluating resultA + resultB*t + resultC*t² at the first station must return its
			// value, which fixes resultA.
			this.resultA = this.vectorB[0] - (this.resultB + this.resultC * this.vectorA[0]) * this.vectorA[0];
			this.vectorC[0] = this.resultA;
			this.vectorC[1] = this.resultB;
			this.vectorC[2] = this.resultC;
			this.solved = true;
		}

		public enum Turn
		{
			Left = -1,
			Straight = 0,
			Right = 1
		}
	}
}
