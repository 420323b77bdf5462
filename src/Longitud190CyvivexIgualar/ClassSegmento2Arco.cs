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
        private Point3d puntoInicio;
        private Point3d puntoFinal;
        private Vector3d normal;
        Autodesk.AutoCAD.Geometry.Plane plano;
        NurbCurve3d nurbSpline;
        Tolerance tolerancia = new Tolerance(1E-06, 1E-06);
        #endregion

        #region Constructores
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
            if (spline.Closed)
            {
                FitData fitData = spline.FitData;
                if (fitData.TangentsExist)
                {
                    Vector3dCollection tangents = new Vector3dCollection(2);
                    int ind = tangents.Add(fitData.StartTangent);
                    int ind2 = tangents.Add(fitData.EndTangent);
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
                NurbsData aux = spline.NurbsData;
                Autodesk.AutoCAD.Geometry.DoubleCollection knots1 =
                    aux.GetKnots();
                KnotCollection kc = new KnotCollection();
                DoubleCollectionEnumerator knotEnu = knots1.GetEnumerator();
                while (knotEnu.MoveNext())
                {
                    double knot = knotEnu.Current;
                    int indice = kc.Add(knot);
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
            CalcularExtremos();
        }

        public CurveArcBuilder(NurbCurve3d spline, Point3d ptoFinal, Point3d ptoInicio)
        {
            plano = new Plane(spline.ControlPointAt(0), spline.ControlPointAt(1), spline.ControlPointAt(2));
            normal = plano.Normal;
            nurbSpline = spline;
            puntoFinal = ptoFinal;
            puntoInicio = ptoInicio;
        }
        #endregion

        #region IDisposable Members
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
