/*
 * Wraps a NURBS curve in the same way as CurveArcBuilder, but also records a start point, an
 * interior point and a final point produced by TangentArcSolver. The solver is fed the curve's end
 * points with their tangent lines and the point at the parameter midpoint. The two curve-based
 * constructors build these inputs, run the solver and throw when its ExtremoMasLejano is not
 * CurveOption.Ambos; the four-point constructor stores its points without running the solver. The
 * queries pass the curve, the normal and a tolerance to CurveUtilities, and TransformBy moves all
 * three points along with the curve and the plane.
 */
using System;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;

namespace CadGlyphs
{
    #region SplineArcFitter
    public sealed partial class SplineArcFitter : ICurveGeometry, System.IDisposable
    {
        #region Constantes
        private const double MedioPi = Math.PI / 2;
        #endregion
        #region Variables Privadas
        /// <summary>
        /// Taken from TangentArcSolver, or as given by the four-point constructor; TransformBy
        /// keeps all three in step with the curve.
        /// </summary>
        private Point3d puntoInicio;
        private Point3d puntoFinal;
        private Point3d puntoInterior;
        private Vector3d normal;
        /// <summary>
        /// Plane through the first three control points; its normal gives the sign reference for
        /// the tangent searches.
        /// </summary>
        Autodesk.AutoCAD.Geometry.Plane plano;
        NurbCurve3d nurbSpline;
        /// <summary>
        /// Default tolerance for the overloads that take none; the searches stop once their bracket
        /// ends are closer than 1E-08.
        /// </summary>
        Tolerance tolerancia = new Tolerance(1E-06, 1E-06);
        #endregion

        #region Constructores

        /// <summary>
        /// A database spline becomes a NurbCurve3d in one of two ways: a closed one is interpolated
        /// through its fit points, and an open one is copied from its knots, control points and, if
        /// rational, its weights.
        /// </summary>
        public SplineArcFitter(Spline spline)
        {
            plano = new Plane(spline.GetControlPointAt(0), spline.GetControlPointAt(1), spline.GetControlPointAt(2));
            normal = plano.Normal;
            // This local shadows the field, so the object holds no curve until the solver check
            // below passes and the local is stored.
            NurbCurve3d nurbSpline = null;
            if (spline.Closed)
            {
                FitData fitData = spline.FitData;
                // Stored end tangents constrain the interpolation; without them, zero vectors are
                // passed with both tangent flags false.
                if (fitData.TangentsExist)
                {
                    Vector3dCollection tangents = new Vector3dCollection(2);
                    tangents.Add(fitData.StartTangent);
                    tangents.Add(fitData.EndTangent);
                    nurbSpline = new NurbCurve3d(fitData.GetFitPoints(), tangents, spline.IsPeriodic);
                }
                else
                {
                    nurbSpline =
                        new NurbCurve3d(fitData.GetFitPoints(), new Vector3d(), new Vector3d(), false, false);
                }
            }
            else
            {
                // Knots are copied one at a time because NurbsData returns a DoubleCollection,
                // while the constructor takes a KnotCollection.
                NurbsData aux = spline.NurbsData;
                Autodesk.AutoCAD.Geometry.DoubleCollection knots1 =
                    aux.GetKnots();
                KnotCollection kc = new KnotCollection();
                DoubleCollectionEnumerator knotEnu = knots1.GetEnumerator();
                while (knotEnu.MoveNext())
                {
                    double knot = knotEnu.Current;
                    kc.Add(knot);
                }
                Point3dCollection controlPoints = aux.GetControlPoints();
                if (aux.Rational)
                {
                    Autodesk.AutoCAD.Geometry.DoubleCollection ws =
                        aux.GetWeights();
                    nurbSpline =
                        new NurbCurve3d(aux.Degree,
                        kc, controlPoints, ws, aux.Periodic);
                }
                else
                {
                    nurbSpline =
                        new NurbCurve3d(aux.Degree, kc, controlPoints,
                        aux.Periodic);
                }
            }
            // Se determinan ahora puntoInicio, puntoFinal y puntoInterior
            Point3d startPoint = nurbSpline.EvaluatePoint(nurbSpline.StartParameter);
            // Each end point is paired with its tangent line; ObtenerTangente finds the tangent by
            // projecting the point back onto the curve.
            Line3d aux1 = new Line3d(startPoint, ObtenerTangente(startPoint, nurbSpline));
            LinePointPair inicio = new LinePointPair(aux1, startPoint);

            Point3d endPoint = nurbSpline.EvaluatePoint(nurbSpline.EndParameter);
            Line3d aux2 = new Line3d(endPoint, ObtenerTangente(endPoint, nurbSpline));
            LinePointPair final = new LinePointPair(aux2, endPoint);

            // The interior sample is taken at the parameter midpoint, not at half the arc length;
            // for parameters 0 to 4 it is the point at t = 2.
            Point3d midPoint = nurbSpline.EvaluatePoint((nurbSpline.StartParameter + nurbSpline.EndParameter) * .5);
            TangentArcSolver interior = new TangentArcSolver(inicio, final, midPoint);
            // Any other result from the solver rejects the curve with the SplineAbierta localized
            // message.
            if (interior.ExtremoMasLejano != CurveOption.Ambos)
            {
                throw new System.ArgumentException(LocalizedStrings.SplineAbierta);
            }
            // The curve and the three points are stored only after the check has passed.
            this.nurbSpline = nurbSpline;
            this.puntoInicio = interior.ObtenerPuntoInicio();
            this.puntoFinal = interior.ObtenerPuntoFinal();
            this.puntoInterior = interior.ObtenerPuntoInterior();
        }
        /// <summary>
        /// Keeps the caller's curve object itself; the field is set before the tangent lookups
        /// because they read it.
        /// </summary>
        public SplineArcFitter(NurbCurve3d spline)
        {
            plano = new Plane(spline.ControlPointAt(0), spline.ControlPointAt(1), spline.ControlPointAt(2));
            normal = plano.Normal;
            nurbSpline = spline;

            Point3d startPoint = nurbSpline.EvaluatePoint(nurbSpline.StartParameter);
            Line3d aux1 = new Line3d(startPoint, ObtenerTangente(startPoint, nurbSpline));
            LinePointPair inicio = new LinePointPair(aux1, startPoint);

            Point3d endPoint = nurbSpline.EvaluatePoint(nurbSpline.EndParameter);
            Line3d aux2 = new Line3d(endPoint, ObtenerTangente(endPoint, nurbSpline));
            LinePointPair final = new LinePointPair(aux2, endPoint);

            Point3d midPoint = nurbSpline.EvaluatePoint((nurbSpline.StartParameter + nurbSpline.EndParameter) * .5);
            // Same solver run and the same rejection rule as in the Spline constructor.
            TangentArcSolver interior = new TangentArcSolver(inicio, final, midPoint);
            if (interior.ExtremoMasLejano != CurveOption.Ambos)
            {
                throw new System.ArgumentException(LocalizedStrings.SplineAbierta);
            }
            this.puntoInicio = interior.ObtenerPuntoInicio();
            this.puntoFinal = interior.ObtenerPuntoFinal();
            this.puntoInterior = interior.ObtenerPuntoInterior();
        }

        /// <summary>
        /// Stores the three points as given, with no solver run, and nothing here checks that they
        /// lie on the curve.
        /// </summary>
        public SplineArcFitter(NurbCurve3d nurbSpline, Point3d ptoInicio, Point3d ptoInterior, Point3d ptoFinal)
        {
            plano = new Plane(nurbSpline.ControlPointAt(0), nurbSpline.ControlPointAt(1), nurbSpline.ControlPointAt(2));
            normal = plano.Normal;
            this.nurbSpline = nurbSpline;

            this.puntoInicio = ptoInicio;
            this.puntoInterior = ptoInterior;
            this.puntoFinal = ptoFinal;
        }
        #endregion

        #region ICurveGeometry
        public Curve3d Curve()
        {
            return nurbSpline;
        }

        public Vector3d Normal()
        {
            return normal;
        }

        public Autodesk.AutoCAD.Geometry.Plane Plane()
        {
            return plano;
        }

        /// <summary>
        /// The normal is re-read from the transformed plane, and the start, final and interior
        /// points are all moved by the same matrix.
        /// </summary>
        public void TransformBy(Matrix3d transformacion)
        {
            nurbSpline.TransformBy(transformacion);
            plano.TransformBy(transformacion);
            normal = plano.Normal;
            puntoInicio = puntoInicio.TransformBy(transformacion);
            puntoFinal = puntoFinal.TransformBy(transformacion);
            puntoInterior = puntoInterior.TransformBy(transformacion);
        }

        public bool IsPlanar()
        {
            return CurveUtilities.EsPlana(Curve(), Plane(), tolerancia);
        }

        public LinePointPair ProjectPoint(Point3d punto)
        {
            return ProjectPoint(punto, tolerancia);
        }

        public LinePointPair ProjectPoint(Point3d punto, Tolerance tol)
        {
            // The best of 256 samples is refined by ternary search; the result pairs the nearest
            // point with its tangent line.
            return CurveUtilities.Proyectar(Curve(), punto, tol);
        }

        public LinePointPair[] IntersectDirection(Vector3d direccion)
        {
            return IntersectDirection(direccion, tolerancia);
        }

        public LinePointPair[] IntersectDirection(Vector3d direccion, Tolerance tol)
        {
            // One pair per sign change of tangent × direccion against the normal, over 256
            // parameter steps; the result is empty if none is found.
            return CurveUtilities.TangentesPorDireccion(Curve(), Normal(), direccion, tol);
        }

        public LinePointPair[] IntersectPoint(Point3d punto)
        {
            return IntersectPoint(punto, tolerancia);
        }

        public LinePointPair[] IntersectPoint(Point3d punto, Tolerance tol)
        {
            // Pairs whose tangent line passes through punto, found where the vector to punto
            // crossed with the tangent changes sign.
            return CurveUtilities.TangentesPorPunto(Curve(), Normal(), punto, tol);
        }

        public Line3d GetNormalLine(Point3d punto)
        {
            return GetNormalLine(punto, tolerancia);
        }

        public Line3d GetNormalLine(Point3d punto, Tolerance tol)
        {
            // Direction is normal × tangent at the nearest point, so the line lies in the plane
            // and is perpendicular to the curve.
            return CurveUtilities.LineaNormal(Curve(), Normal(), punto, tol);
        }

        public Line3d GetTangentLine(Point3d punto)
        {
            return GetTangentLine(punto, tolerancia);
        }

        public Line3d GetTangentLine(Point3d punto, Tolerance tol)
        {
            return ProjectPoint(punto, tol).GetLine();
        }

        public Point3d[] GetSamplePoints(int cantidad)
        {
            // cantidad points evenly spaced in parameter, ends included; a count of 1 gives only
            // the start point.
            return CurveUtilities.PuntosMuestra(Curve(), cantidad);
        }

        public Point3d GetClosestPoint(Point3d punto)
        {
            return GetClosestPoint(punto, tolerancia);
        }

        public Point3d GetClosestPoint(Point3d punto, Tolerance tol)
        {
            return ProjectPoint(punto, tol).GetPoint();
        }

        /// <summary>
        /// Projects punto onto the curve and returns the tangent there as a unit vector, taken as a
        /// difference over 1E-08 of the parameter range and clamped at the ends.
        /// </summary>
        private Vector3d ObtenerTangente(Point3d punto, NurbCurve3d curva)
        {
            return CurveUtilities.TangenteEnPunto(curva, punto, tolerancia);
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Disposes the curve and the plane, including a curve that was passed in by a caller,
        /// since it is stored rather than copied.
        /// </summary>
        public void Dispose()
        {
            if (nurbSpline != null)
            {
                nurbSpline.Dispose();
            }
            if (plano != null)
            {
                plano.Dispose();
            }
        }
        #endregion
    }

    #endregion
}
