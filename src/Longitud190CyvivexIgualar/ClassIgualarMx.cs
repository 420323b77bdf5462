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
            v = new double[nrows - 1 + 1, ncols - 1 + 1];
            Array.Clear(v, 0, v.Length);
        }

        public Matrix(double[,] value)
        {
            if ((value.Rank != 2) || (value.GetLowerBound(0) != 0) || (value.GetLowerBound(1) != 0))
            {
                throw BadDimensions();
            }

            nrows = System.Convert.ToInt32((value.GetUpperBound(0) + 1));
            ncols = System.Convert.ToInt32((value.GetUpperBound(1) + 1));
            square = (ncols == nrows);
            if (square)
            {
                maxsize = ncols - 1;
            }
            else
            {
                maxsize = -1;
            }
            v = new double[nrows - 1 + 1, ncols - 1 + 1];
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
            v = new double[nrows - 1 + 1, ncols - 1 + 1];
            Array.Copy(value.v, v, nrows * ncols);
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
        private int nRows;
        private bool QR;
        private double det;

        public MatrixSolver(Matrix matrix, bool factor)
        {
            if (!matrix.IsSquare())
            {
                throw Matrix.NotSquare();
            }
            v = new Matrix(matrix);
            QR = factor;
            nCols = v.NCols();
            nRows = nCols - 1;
            lu = new Matrix(v);
            x = new DoubleVector(nCols);
            b = new DoubleVector(nCols);
            LUDecomp();
            Prepare();
            if (factor)
            {
                Solve(x, lu);
                return;
            }
            Solve(x, null);
        }
    }
    #endregion

    #region CurveUtilities
    public sealed class CurveUtilities
    {
        public CurveUtilities()
        {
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

        private const double TWOPI = 6.2831853071795862;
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
            return;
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
            Point3d original = default;
            original = new Point3d((thePoint.X - halfWidth), (thePoint.Y - halfWidth), thePoint.Z);
            Point3d v1corner1 = original.TransformBy(matrix);
            original = new Point3d((thePoint.X - halfWidth), (thePoint.Y + halfWidth), thePoint.Z);
            Point3d v1corner2 = original.TransformBy(matrix);
            original = new Point3d((thePoint.X + halfWidth - verticalCorrection), (thePoint.Y + halfWidth), thePoint.Z);
            Point3d v2corner = original.TransformBy(matrix);
            bool disregard1 = default;
            disregard1 = vd.Geometry.WorldLine(v1corner1, v1corner2);

            bool disregard2 = default;
            disregard2 = vd.Geometry.WorldLine(v1corner2, v2corner);
            original = new Point3d((thePoint.X - halfWidth + verticalCorrection),
                (thePoint.Y - halfWidth), thePoint.Z);
            Point3d v1corner23 = original.TransformBy(matrix);
            original = new Point3d((thePoint.X - halfWidth + verticalCorrection),
                (thePoint.Y + halfWidth - horizontalcorrection), thePoint.Z);
            Point3d v1corner24 = original.TransformBy(matrix);
            original = new Point3d((thePoint.X + halfWidth - verticalCorrection),
                (thePoint.Y + halfWidth - horizontalcorrection), thePoint.Z);
            Point3d v2corner3 = original.TransformBy(matrix);
            bool disregard23 = default;
            disregard23 = vd.Geometry.WorldLine(v1corner23, v1corner24);

            bool disregard24 = default;
            disregard24 = vd.Geometry.WorldLine(v1corner24, v2corner3);

            original = new Point3d((thePoint.X - halfWidth + verticalCorrection + verticalCorrection),
                thePoint.Y, thePoint.Z);
            Point3d v1middle = original.TransformBy(matrix);
            original = new Point3d((thePoint.X - halfWidth + verticalCorrection + verticalCorrection),
                (thePoint.Y - horizontalcorrection), thePoint.Z);
            Point3d v1middle2 = original.TransformBy(matrix);
            original = new Point3d(thePoint.X, (thePoint.Y - horizontalcorrection), thePoint.Z);
            Point3d v1middle3 = original.TransformBy(matrix);
            bool disregard3 = default;
            disregard3 = vd.Geometry.WorldLine(v1middle, thePoint.TransformBy(matrix));

            bool disregard4 = default;
            disregard4 = vd.Geometry.WorldLine(v1middle2, v1middle3);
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
            return;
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
            Point3d original = default;
            original = new Point3d((thePoint.X - halfWidth), (thePoint.Y + halfWidth), thePoint.Z);
            Point3d v1corner1 = original.TransformBy(matrix);
            original = new Point3d((thePoint.X), (thePoint.Y - halfWidth), thePoint.Z);
            Point3d v1middle = original.TransformBy(matrix);
            original = new Point3d((thePoint.X + halfWidth), (thePoint.Y + halfWidth), thePoint.Z);
            Point3d v2corner = original.TransformBy(matrix);
            bool disregard1 = default;
            disregard1 = vd.Geometry.WorldLine(v1corner1, v1middle);

            bool disregard2 = default;
            disregard2 = vd.Geometry.WorldLine(v1middle, v2corner);
            // Horizontalmente desplazamos 1 pixel
            original = new Point3d((thePoint.X - halfWidth + verticalCorrection),
                (thePoint.Y + halfWidth), thePoint.Z);
            Point3d v1corner23 = original.TransformBy(matrix);
            original = new Point3d((thePoint.X), (thePoint.Y - halfWidth + horizontalcorrection + horizontalcorrection), thePoint.Z);
            Point3d v1middle3 = original.TransformBy(matrix);
            original = new Point3d((thePoint.X + halfWidth - verticalCorrection),
                (thePoint.Y + halfWidth), thePoint.Z);
            Point3d v2corner3 = original.TransformBy(matrix);
            bool disregard23 = default;
            disregard23 = vd.Geometry.WorldLine(v1corner23, v1middle3);

            bool disregard24 = default;
            disregard24 = vd.Geometry.WorldLine(v1middle3, v2corner3);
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
