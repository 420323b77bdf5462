/*
 * Wraps a NURBS curve, either given as a geometry curve or rebuilt from a database spline,
 * together with its two end points and a plane through its first three control points, and answers
 * the ICurveGeometry queries on it. Each query hands the stored curve, the plane normal and a
 * tolerance to CurveUtilities, which samples the curve parameter and then narrows the result by
 * ternary search or bisection. TransformBy moves the curve, the plane and the end points together
 * so they stay consistent. Dispose releases the curve and the plane that all the queries share.
 */
using System;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD.DatabaseServices;

namespace CadGlyphs
{
    #region CurveArcBuilder

    public sealed partial class CurveArcBuilder : ICurveGeometry, System.IDisposable
    {
        #region Constantes
        private const double MedioPi = Math.PI / 2;
        #endregion

        #region Variables Privadas
        /// <summary>
        /// End points of the curve: evaluated from the parameter bounds by CalcularExtremos, or
        /// stored as given by the three-argument constructor.
        /// </summary>
        private Point3d puntoInicio;
        private Point3d puntoFinal;
        private Vector3d normal;
        /// <summary>
        /// Plane through the first three control points; its normal fixes the sign of the cross
        /// products that IntersectDirection and IntersectPoint test for sign changes.
        /// </summary>
        Autodesk.AutoCAD.Geometry.Plane plano;
        NurbCurve3d nurbSpline;
        /// <summary>
        /// Default for the overloads that take no tolerance; with EqualPoint at 1E-06, the searches
        /// stop once their bracket ends are closer than 1E-08.
        /// </summary>
        Tolerance tolerancia = new Tolerance(1E-06, 1E-06);
        #endregion

        #region Constructores
        /// <summary>
        /// Stores the caller's curve object itself, so TransformBy and Dispose act on that object.
        /// </summary>
        public CurveArcBuilder(NurbCurve3d spline)
        {
            plano = new Plane(spline.ControlPointAt(0), spline.ControlPointAt(1), spline.ControlPointAt(2));
            normal = plano.Normal;
            nurbSpline = spline;
            CalcularExtremos();
        }

        public CurveArcBuilder(Spline spline)
        {
            plano = new Plane(spline.GetControlPointAt(0), spline.GetControlPointAt(1), spline.GetControlPointAt(2));
            normal = plano.Normal;
            // A closed spline is rebuilt by interpolating through its fit points rather than from
            // its control data.
            if (spline.Closed)
            {
                FitData fitData = spline.FitData;
                // Stored end tangents constrain the interpolation; otherwise zero vectors are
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
                // An open spline is copied from its NURBS data: knots one by one into a
                // KnotCollection, control points, and weights only when it is rational.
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
            // Must run after nurbSpline is set, because the end points are evaluated on it.
            CalcularExtremos();
        }

        /// <summary>
        /// The argument order is final point before start point; both are stored as given and are
        /// not evaluated on the curve.
        /// </summary>
        public CurveArcBuilder(NurbCurve3d spline, Point3d ptoFinal, Point3d ptoInicio)
        {
            plano = new Plane(spline.ControlPointAt(0), spline.ControlPointAt(1), spline.ControlPointAt(2));
            normal = plano.Normal;
            nurbSpline = spline;
            puntoFinal = ptoFinal;
            puntoInicio = ptoInicio;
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
        /// The normal is read back from the transformed plane, so it keeps matching the plane that
        /// the sign tests use.
        /// </summary>
        public void TransformBy(Matrix3d transformacion)
        {
            nurbSpline.TransformBy(transformacion);
            plano.TransformBy(transformacion);
            normal = plano.Normal;
            puntoInicio = puntoInicio.TransformBy(transformacion);
            puntoFinal = puntoFinal.TransformBy(transformacion);
        }

        public bool IsPlanar()
        {
            return CurveUtilities.EsPlana(Curve(), Plane(), tolerancia);
        }

        /// <summary>
        /// Every overload without a tolerance forwards to the one that takes it, passing
        /// tolerancia.
        /// </summary>
        public LinePointPair ProjectPoint(Point3d punto)
        {
            return ProjectPoint(punto, tolerancia);
        }

        public LinePointPair ProjectPoint(Point3d punto, Tolerance tol)
        {
            // 256 samples pick the nearest parameter, and a ternary search then narrows the
            // bracket around it; the result pairs the nearest point with the tangent line there.
            return CurveUtilities.Proyectar(Curve(), punto, tol);
        }

        public LinePointPair[] IntersectDirection(Vector3d direccion)
        {
            return IntersectDirection(direccion, tolerancia);
        }

        public LinePointPair[] IntersectDirection(Vector3d direccion, Tolerance tol)
        {
            // Returns one pair per sign change found across 256 parameter steps, so an empty array
            // means none was found; two roots inside one step cancel out and are missed.
            return CurveUtilities.TangentesPorDireccion(Curve(), Normal(), direccion, tol);
        }

        public LinePointPair[] IntersectPoint(Point3d punto)
        {
            return IntersectPoint(punto, tolerancia);
        }

        public LinePointPair[] IntersectPoint(Point3d punto, Tolerance tol)
        {
            // The same sign-change search, applied to the vector from the curve point to punto
            // crossed with the tangent, keeps the points whose tangent line passes through punto.
            return CurveUtilities.TangentesPorPunto(Curve(), Normal(), punto, tol);
        }

        public Line3d GetNormalLine(Point3d punto)
        {
            return GetNormalLine(punto, tolerancia);
        }

        public Line3d GetNormalLine(Point3d punto, Tolerance tol)
        {
            // The line passes through the nearest point with direction normal × tangent, so it
            // lies in the plane and is perpendicular to the curve there.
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
            // Returns cantidad points evenly spaced in parameter, with both ends included; for
            // example, 3 points on [0, 2] give t = 0, 1 and 2.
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

        private void CalcularExtremos()
        {
            puntoInicio = nurbSpline.EvaluatePoint(nurbSpline.StartParameter);
            puntoFinal = nurbSpline.EvaluatePoint(nurbSpline.EndParameter);
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Disposes the same curve and plane objects that Curve() and Plane() return, so references
        /// obtained from them cannot be used afterwards.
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
