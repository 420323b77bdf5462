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
			if (Math.Abs(period) < 1E-09)
			{
				throw new ArgumentException(EmbeddedResources.GetString(701));
			}
			if (Math.Abs(space12) < 1E-09)
			{
				throw new ArgumentException(EmbeddedResources.GetString(847));
			}
			if (Math.Abs(space23) < 1E-09)
			{
				throw new ArgumentException(EmbeddedResources.GetString(968));
			}
			pulse = pulse1;
			width = width1;
			this.period = period;
			this.space12 = space12;
			this.space23 = space23;
			matrixA = new Matrix(3, 3);
			firstLabel = "";
			secondTurn = Turn.Straight;
			PrepareParameters();
			PrepareMatrices();
			PrepareVectors();
			PrepareResult();
		}

		public enum Turn
		{
			Left = -1,
			Straight = 0,
			Right = 1
		}
	}
}
