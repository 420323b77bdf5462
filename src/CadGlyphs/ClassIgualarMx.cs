using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.CompilerServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;

namespace CadGlyphs
{
    #region Matrix

    public sealed partial class Matrix
    {
        private const int MaxSize = 100;
        private double[,] v;
        private int nrows;
        private int ncols;
        private int maxsize;
        private bool square;
        private double[,] lu;
        private double det;
        private int[] piv;
        public Matrix()
             : this(3, 3)
        {
        }

        public Matrix(int NRows, int NCols, double init)
            : this(NRows, NCols)
        {
            for (int i = 0; i <= nrows - 1; i++)
            {
                for (int j = 0; j <= ncols - 1; j++)
                {
                    this[i, j] = init;
                }
            }
        }

        public Matrix(int NRows, int NCols)
        {
            if ((NRows < 1) || (NRows > MaxSize))
            {
                throw new System.ArgumentOutOfRangeException();
            }

            if ((NCols < 1) || (NCols > MaxSize))
            {
                throw new System.ArgumentOutOfRangeException();
            }

            nrows = NRows;
            ncols = NCols;

            square = (ncols == nrows);
            if (square)
            {
                maxsize = ncols - 1;
            }
            else
            {
                maxsize = -1;
            }
            v = new double[nrows, ncols];
            Array.Clear(v, 0, v.Length);
        }

        public Matrix(double[,] value)
        {
            if ((value.Rank != 2) || (value.GetLowerBound(0) != 0) || (value.GetLowerBound(1) != 0))
            {
                throw BadDimensions();
            }

            nrows = value.GetUpperBound(0) + 1;
            ncols = value.GetUpperBound(1) + 1;
            square = (ncols == nrows);
            if (square)
            {
                maxsize = ncols - 1;
            }
            else
            {
                maxsize = -1;
            }
            v = new double[nrows, ncols];
            Array.Copy(value, v, nrows * ncols);
        }

        public Matrix(Matrix value)
        {
            nrows = value.NRows();
            ncols = value.NCols();
            square = (ncols == nrows);
            if (square)
            {
                maxsize = ncols - 1;
            }
            else
            {
                maxsize = -1;
            }
            v = new double[nrows, ncols];
            Array.Copy(value.v, v, nrows * ncols);
        }

        public double this[int i, int j]
        {
            get
            {
                return v[i, j];
            }
            set
            {
                v[i, j] = value;
            }
        }

        public int NRows()
        {
            return nrows;
        }

        public int NCols()
        {
            return ncols;
        }

        public bool IsSquare()
        {
            return square;
        }

        public static System.ArgumentException NotSquare()
        {
            return new System.ArgumentException();
        }

        public static System.ArgumentException BadDimensions()
        {
            return new System.ArgumentException();
        }

        public override bool Equals(object obj)
        {
            return RuntimeHelpers.Equals(this, obj);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }
        public enum TriangularPart
        {
            Upper = 0,
            Lower = 1
        }
    }
    #endregion

    #region MatrixSolver

    public sealed partial class MatrixSolver
    {
        private Matrix v;
        private Matrix lu;
        private DoubleVector b;
        private DoubleVector x;
        private int nCols;
        private int lastRow;
        private bool QR;
        private double det;

        public MatrixSolver(Matrix matrix, DoubleVector rhs, bool factor)
        {
            if (!matrix.IsSquare())
            {
                throw Matrix.NotSquare();
            }
            v = new Matrix(matrix);
            QR = factor;
            nCols = v.NCols();
            lastRow = nCols - 1;
            lu = new Matrix(v);
            x = new DoubleVector(nCols);
            b = rhs;
            LUDecomp();
            Prepare();
            if (factor)
            {
                Solve(x, lu);
                return;
            }
            Solve(x, null);
        }

        private int[] piv;

        private void LUDecomp()
        {
            piv = new int[nCols];
            det = Factor(lu, piv);
        }

        // x takes b, which Solve turns into the solution in place.
        private void Prepare()
        {
            for (int i = 0; i <= lastRow; i++)
            {
                x[i] = b[i];
            }
        }

        private void Solve(DoubleVector result, Matrix factors)
        {
            int[] order = piv;
            if (factors == null)
            {
                factors = new Matrix(v);
                order = new int[nCols];
                Factor(factors, order);
            }
            double[] y = new double[nCols];
            for (int i = 0; i <= lastRow; i++)
            {
                y[i] = result[order[i]];
                for (int j = 0; j < i; j++)
                {
                    y[i] -= factors[i, j] * y[j];
                }
            }
            for (int i = lastRow; i >= 0; i--)
            {
                for (int j = i + 1; j <= lastRow; j++)
                {
                    y[i] -= factors[i, j] * y[j];
                }
                y[i] /= factors[i, i];
            }
            for (int i = 0; i <= lastRow; i++)
            {
                result[i] = y[i];
            }
        }

        // L (unit diagonal, below) and U of a in place, rows swapped for the largest pivot; order
        // takes the original row of each row; returns the determinant.
        private static double Factor(Matrix a, int[] order)
        {
            int last = a.NRows() - 1;
            double determinant = 1;
            for (int i = 0; i <= last; i++)
            {
                order[i] = i;
            }
            for (int k = 0; k <= last; k++)
            {
                int p = k;
                for (int i = k + 1; i <= last; i++)
                {
                    if (Math.Abs(a[i, k]) > Math.Abs(a[p, k]))
                    {
                        p = i;
                    }
                }
                if (p != k)
                {
                    for (int j = 0; j <= last; j++)
                    {
                        double swap = a[p, j];
                        a[p, j] = a[k, j];
                        a[k, j] = swap;
                    }
                    int row = order[p];
                    order[p] = order[k];
                    order[k] = row;
                    determinant = -determinant;
                }
                determinant *= a[k, k];
                for (int i = k + 1; i <= last && a[k, k] != 0; i++)
                {
                    a[i, k] /= a[k, k];
                    for (int j = k + 1; j <= last; j++)
                    {
                        a[i, j] -= a[i, k] * a[k, j];
                    }
                }
            }
            return determinant;
        }
    }
    #endregion

    #region DoubleVector
    public sealed class DoubleVector
    {
        private double[] v;

        public DoubleVector(int size)
        {
            v = new double[size];
        }

        public double this[int i]
        {
            get
            {
                return v[i];
            }
            set
            {
                v[i] = value;
            }
        }
    }
    #endregion

    #region CurveUtilities
    // Lo que las cuatro curvas (ICurveGeometry) responden igual: búsquedas sobre el parámetro de la curva.
    public sealed class CurveUtilities
    {
        private const int Muestras = 256;

        public CurveUtilities()
        {
        }

        // El punto más cercano a punto y su tangente: la mejor de las muestras, afinada por tercios.
        public static LinePointPair Proyectar(Curve3d curva, Point3d punto, Tolerance tolerancia)
        {
            Interval intervalo = curva.GetInterval();
            double paso = (intervalo.UpperBound - intervalo.LowerBound) / Muestras;
            double mejor = intervalo.LowerBound;
            for (int i = 1; i <= Muestras; i++)
            {
                double t = intervalo.LowerBound + i * paso;
                if (curva.EvaluatePoint(t).DistanceTo(punto) < curva.EvaluatePoint(mejor).DistanceTo(punto))
                {
                    mejor = t;
                }
            }
            double a = Math.Max(intervalo.LowerBound, mejor - paso);
            double b = Math.Min(intervalo.UpperBound, mejor + paso);
            while (curva.EvaluatePoint(a).DistanceTo(curva.EvaluatePoint(b)) > tolerancia.EqualPoint * 0.01)
            {
                double t1 = (2 * a + b) / 3;
                double t2 = (a + 2 * b) / 3;
                if (curva.EvaluatePoint(t1).DistanceTo(punto) < curva.EvaluatePoint(t2).DistanceTo(punto))
                {
                    b = t2;
                }
                else
                {
                    a = t1;
                }
            }
            return Par(curva, (a + b) / 2);
        }

        public static Vector3d TangenteEnPunto(Curve3d curva, Point3d punto, Tolerance tolerancia)
        {
            return Proyectar(curva, punto, tolerancia).GetLine().Direction;
        }

        public static Line3d LineaNormal(Curve3d curva, Vector3d normal, Point3d punto, Tolerance tolerancia)
        {
            LinePointPair proyeccion = Proyectar(curva, punto, tolerancia);
            return new Line3d(proyeccion.GetPoint(), normal.CrossProduct(proyeccion.GetLine().Direction));
        }

        // Las tangentes que pasan por punto: donde (punto - P(t)) x P'(t) cambia de signo.
        public static LinePointPair[] TangentesPorPunto(Curve3d curva, Vector3d normal, Point3d punto, Tolerance tolerancia)
        {
            return Tangentes(curva, tolerancia, t => curva.EvaluatePoint(t).GetVectorTo(punto).CrossProduct(Tangente(curva, t)).DotProduct(normal));
        }

        // Las tangentes paralelas a direccion: donde P'(t) x direccion cambia de signo.
        public static LinePointPair[] TangentesPorDireccion(Curve3d curva, Vector3d normal, Vector3d direccion, Tolerance tolerancia)
        {
            return Tangentes(curva, tolerancia, t => Tangente(curva, t).CrossProduct(direccion).DotProduct(normal));
        }

        public static Point3d[] PuntosMuestra(Curve3d curva, int cantidad)
        {
            Interval intervalo = curva.GetInterval();
            Point3d[] puntos = new Point3d[cantidad];
            for (int i = 0; i < cantidad; i++)
            {
                puntos[i] = curva.EvaluatePoint(intervalo.LowerBound + i * (intervalo.UpperBound - intervalo.LowerBound) / Math.Max(1, cantidad - 1));
            }
            return puntos;
        }

        public static bool EsPlana(Curve3d curva, Autodesk.AutoCAD.Geometry.Plane plano, Tolerance tolerancia)
        {
            foreach (Point3d punto in PuntosMuestra(curva, Muestras))
            {
                if (Math.Abs(plano.PointOnPlane.GetVectorTo(punto).DotProduct(plano.Normal)) > tolerancia.EqualPoint)
                {
                    return false;
                }
            }
            return true;
        }

        // Un par por cada cambio de signo de funcion entre muestras, afinado por bisección.
        private static LinePointPair[] Tangentes(Curve3d curva, Tolerance tolerancia, Func<double, double> funcion)
        {
            Interval intervalo = curva.GetInterval();
            double paso = (intervalo.UpperBound - intervalo.LowerBound) / Muestras;
            List<LinePointPair> pares = new List<LinePointPair>();
            for (int i = 0; i < Muestras; i++)
            {
                double a = intervalo.LowerBound + i * paso;
                double b = a + paso;
                if ((funcion(a) < 0) == (funcion(b) < 0))
                {
                    continue;
                }
                while (curva.EvaluatePoint(a).DistanceTo(curva.EvaluatePoint(b)) > tolerancia.EqualPoint * 0.01)
                {
                    double medio = (a + b) / 2;
                    if ((funcion(a) < 0) == (funcion(medio) < 0))
                    {
                        a = medio;
                    }
                    else
                    {
                        b = medio;
                    }
                }
                pares.Add(Par(curva, (a + b) / 2));
            }
            return pares.ToArray();
        }

        private static LinePointPair Par(Curve3d curva, double t)
        {
            Point3d punto = curva.EvaluatePoint(t);
            return new LinePointPair(new Line3d(punto, Tangente(curva, t)), punto);
        }

        // La dirección de la curva en t, por diferencias dentro del intervalo.
        private static Vector3d Tangente(Curve3d curva, double t)
        {
            Interval intervalo = curva.GetInterval();
            double h = (intervalo.UpperBound - intervalo.LowerBound) * 1E-08;
            return curva.EvaluatePoint(Math.Max(intervalo.LowerBound, t - h)).GetVectorTo(curva.EvaluatePoint(Math.Min(intervalo.UpperBound, t + h))).GetNormal();
        }
    }
    #endregion

    #region MathTolerances
    public sealed class MathTolerances
    {
        public const double ZeroTolerance = 1E-09;
        public MathTolerances()
        {
        }
    }
    #endregion

    #region CubicNormalizer
    public sealed class CubicNormalizer
    {

        private double b;
        private double c;
        private double d;
        private double root1;
        private double root2;
        private double root3;
        private double p;
        private double q;
        private bool isReal;
        private bool rootsComputed;
        private bool complexComputed;
        private double imag1;
        private double imag2;
        private double imag3;

        public CubicNormalizer(double a, double b, double c, double d)
        {
            if (Math.Abs(a) < MathTolerances.ZeroTolerance)
            {
                throw new System.ArgumentException();
            }
            this.b = b / a;
            this.c = c / a;
            this.d = d / a;
            root1 = double.NaN;
            root2 = double.NaN;
            root3 = double.NaN;
            p = 0;
            q = 0;
            imag1 = double.NaN;
            imag2 = double.NaN;
            imag3 = double.NaN;
            isReal = true;
            rootsComputed = false;
            complexComputed = false;
        }
    }
    #endregion

    #region CubicCoefficients
    public sealed class CubicCoefficients
    {
        private double a;
        private double b;
        private double c;
        private double root1;
        private double root2;
        private double discriminant;
        private bool isReal;
        private bool computed;
        private double imag1;
        private double imag2;

        public CubicCoefficients(double a, double b, double c)
        {
            if (Math.Abs(a) < MathTolerances.ZeroTolerance)
            {
                throw new System.ArgumentException();
            }
            this.a = a;
            this.b = b;
            this.c = c;
            root1 = double.NaN;
            root2 = double.NaN;
            discriminant = 0;
            imag1 = double.NaN;
            imag2 = double.NaN;
            isReal = true;
            computed = false;
        }
    }
    #endregion

    #region GeometryTolerances
    public sealed class GeometryTolerances
    {
        public GeometryTolerances()
        {
        }

        private static Tolerance tol = new Tolerance(1E-06, 1E-06);

        public static Point3d MidPoint(Point3d p1, Point3d p2)
        {
            return new Point3d((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2, (p1.Z + p2.Z) / 2);
        }
    }
    #endregion

    #region CurveExtensions
    public sealed class CurveExtensions
    {
        public CurveExtensions()
        {
        }
    }
    #endregion

    #region TaskDialogHelper
    public sealed class TaskDialogHelper
    {

        private const double TWOPI = 2 * Math.PI;
        private static Autodesk.Windows.TaskDialogCallback callback;
        private static Autodesk.Windows.TaskDialogCallback callback2;
        private static Autodesk.Windows.TaskDialogCallback callback3;
        public TaskDialogHelper()
        {
        }
        static Tolerance tol = new Tolerance(1E-06, 1E-06);
        static double largRad;
        static List<DbObjectHandle> er;
    }
    #endregion

    #region DbObjectHandle
    public sealed class DbObjectHandle
    {
    }
    #endregion

    #region LocalizedStrings
    [System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCode()]
    internal sealed class LocalizedStrings
    {

        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;
        internal LocalizedStrings()
        {
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("Longitud190_CyvivexIgualar.Res190", typeof(LocalizedStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        internal static string ArcoCompleto
        {
            get
            {
                return ResourceManager.GetString("ArcoCompleto", resourceCulture);
            }
        }
        internal static string ConsiderarPolilínea
        {
            get
            {
                return ResourceManager.GetString("ConsiderarPolilínea", resourceCulture);
            }
        }
        internal static string ConsiderarSegmento
        {
            get
            {
                return ResourceManager.GetString("ConsiderarSegmento", resourceCulture);
            }
        }
        internal static string Continuar
        {
            get
            {
                return ResourceManager.GetString("Continuar", resourceCulture);
            }
        }
        internal static string CurvaAutoIntersecante
        {
            get
            {
                return ResourceManager.GetString("CurvaAutoIntersecante", resourceCulture);
            }
        }
        internal static string ElipseCompleta
        {
            get
            {
                return ResourceManager.GetString("ElipseCompleta", resourceCulture);
            }
        }
        internal static string ExtremoNoVálido
        {
            get
            {
                return ResourceManager.GetString("ExtremoNoVálido", resourceCulture);
            }
        }
        internal static string IgualarPolilínea
        {
            get
            {
                return ResourceManager.GetString("IgualarPolilínea", resourceCulture);
            }
        }
        internal static string IgualarSegmento
        {
            get
            {
                return ResourceManager.GetString("IgualarSegmento", resourceCulture);
            }
        }
        internal static string ImposibleCambiar
        {
            get
            {
                return ResourceManager.GetString("ImposibleCambiar", resourceCulture);
            }
        }
        internal static string LongitudMayorCero
        {
            get
            {
                return ResourceManager.GetString("LongitudMayorCero", resourceCulture);
            }
        }
        internal static string NoVálido
        {
            get
            {
                return ResourceManager.GetString("NoVálido", resourceCulture);
            }
        }
        internal static string QuéHacer
        {
            get
            {
                return ResourceManager.GetString("QuéHacer", resourceCulture);
            }
        }
        internal static string SegmentoPolilínea
        {
            get
            {
                return ResourceManager.GetString("SegmentoPolilínea", resourceCulture);
            }
        }
        internal static string Spline3dCerrada
        {
            get
            {
                return ResourceManager.GetString("Spline3dCerrada", resourceCulture);
            }
        }
        internal static string SplineAbierta
        {
            get
            {
                return ResourceManager.GetString("SplineAbierta", resourceCulture);
            }
        }
        internal static string Título
        {
            get
            {
                return ResourceManager.GetString("Título", resourceCulture);
            }
        }
        internal static string TodoDeshecho
        {
            get
            {
                return ResourceManager.GetString("TodoDeshecho", resourceCulture);
            }
        }
    }
    #endregion

    #region SquareGripGlyph

    public sealed class SquareGripGlyph : Autodesk.AutoCAD.GraphicsInterface.Glyph
    {

        private Point3d thePoint; // Point of interest
        public SquareGripGlyph()
        {
        }
        public override void SetLocation(Point3d point)
        {
            thePoint = point;
        }
        protected override void SubViewportDraw(Autodesk.AutoCAD.GraphicsInterface.ViewportDraw vd)
        {
            int markerSize = CustomObjectSnapMode.GlyphSize;
            Point2d pt1new = vd.Viewport.GetNumPixelsInUnitSquare(thePoint);

            double pixelWidth = markerSize * 1.1 / pt1new.X;
            double halfWidth = pixelWidth / 2;
            double horizontalcorrection = 1 / pt1new.Y;
            double verticalCorrection = 1 / pt1new.X;

            Matrix3d matrix = vd.Viewport.EyeToWorldTransform;
            Point3d original = new Point3d((thePoint.X - halfWidth), (thePoint.Y - halfWidth), thePoint.Z);
            Point3d v1corner1 = original.TransformBy(matrix);
            original = new Point3d((thePoint.X - halfWidth), (thePoint.Y + halfWidth), thePoint.Z);
            Point3d v1corner2 = original.TransformBy(matrix);
            original = new Point3d((thePoint.X + halfWidth - verticalCorrection), (thePoint.Y + halfWidth), thePoint.Z);
            Point3d v2corner = original.TransformBy(matrix);
            vd.Geometry.WorldLine(v1corner1, v1corner2);

            vd.Geometry.WorldLine(v1corner2, v2corner);
            original = new Point3d((thePoint.X - halfWidth + verticalCorrection),
                (thePoint.Y - halfWidth), thePoint.Z);
            Point3d v1corner23 = original.TransformBy(matrix);
            original = new Point3d((thePoint.X - halfWidth + verticalCorrection),
                (thePoint.Y + halfWidth - horizontalcorrection), thePoint.Z);
            Point3d v1corner24 = original.TransformBy(matrix);
            original = new Point3d((thePoint.X + halfWidth - verticalCorrection),
                (thePoint.Y + halfWidth - horizontalcorrection), thePoint.Z);
            Point3d v2corner3 = original.TransformBy(matrix);
            vd.Geometry.WorldLine(v1corner23, v1corner24);

            vd.Geometry.WorldLine(v1corner24, v2corner3);

            original = new Point3d((thePoint.X - halfWidth + verticalCorrection + verticalCorrection),
                thePoint.Y, thePoint.Z);
            Point3d v1middle = original.TransformBy(matrix);
            original = new Point3d((thePoint.X - halfWidth + verticalCorrection + verticalCorrection),
                (thePoint.Y - horizontalcorrection), thePoint.Z);
            Point3d v1middle2 = original.TransformBy(matrix);
            original = new Point3d(thePoint.X, (thePoint.Y - horizontalcorrection), thePoint.Z);
            Point3d v1middle3 = original.TransformBy(matrix);
            vd.Geometry.WorldLine(v1middle, thePoint.TransformBy(matrix));

            vd.Geometry.WorldLine(v1middle2, v1middle3);
        }
    }
    #endregion

    #region GlyphStyles
    public sealed class GlyphStyles
    {
        public GlyphStyles()
        {
        }
    }
    #endregion

    #region TriangleGripGlyph

    public sealed class TriangleGripGlyph : Autodesk.AutoCAD.GraphicsInterface.Glyph
    {

        private Point3d thePoint; // Point of interest
        public TriangleGripGlyph()
        {
        }
        public override void SetLocation(Point3d point)
        {
            thePoint = point;
        }
        /// <summary>
        /// Draws a V with two lines
        /// </summary>
        /// <param name="vd"></param>
        /// <remarks>override</remarks>
        protected override void SubViewportDraw(Autodesk.AutoCAD.GraphicsInterface.ViewportDraw vd)
        {
            int markerSize = CustomObjectSnapMode.GlyphSize;
            Point2d pt1new = vd.Viewport.GetNumPixelsInUnitSquare(thePoint);
            double pixelWidth = markerSize * 1.2 / pt1new.X;
            double halfWidth = pixelWidth / 2;
            double horizontalcorrection = 1 / pt1new.Y;
            double verticalCorrection = 1 / pt1new.X;

            Matrix3d matrix = vd.Viewport.EyeToWorldTransform;
            Point3d original = new Point3d((thePoint.X - halfWidth), (thePoint.Y + halfWidth), thePoint.Z);
            Point3d v1corner1 = original.TransformBy(matrix);
            original = new Point3d((thePoint.X), (thePoint.Y - halfWidth), thePoint.Z);
            Point3d v1middle = original.TransformBy(matrix);
            original = new Point3d((thePoint.X + halfWidth), (thePoint.Y + halfWidth), thePoint.Z);
            Point3d v2corner = original.TransformBy(matrix);
            vd.Geometry.WorldLine(v1corner1, v1middle);

            vd.Geometry.WorldLine(v1middle, v2corner);
            // Horizontalmente desplazamos 1 pixel
            original = new Point3d((thePoint.X - halfWidth + verticalCorrection),
                (thePoint.Y + halfWidth), thePoint.Z);
            Point3d v1corner23 = original.TransformBy(matrix);
            original = new Point3d((thePoint.X), (thePoint.Y - halfWidth + horizontalcorrection + horizontalcorrection), thePoint.Z);
            Point3d v1middle3 = original.TransformBy(matrix);
            original = new Point3d((thePoint.X + halfWidth - verticalCorrection),
                (thePoint.Y + halfWidth), thePoint.Z);
            Point3d v2corner3 = original.TransformBy(matrix);
            vd.Geometry.WorldLine(v1corner23, v1middle3);

            vd.Geometry.WorldLine(v1middle3, v2corner3);
        }
    }
    #endregion

    #region ViewportHelpers
    public sealed class ViewportHelpers
    {
        public ViewportHelpers()
        {
        }
    }
    #endregion
}
