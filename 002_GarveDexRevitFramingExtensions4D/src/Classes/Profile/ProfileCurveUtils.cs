using System.Collections.Generic;
using System.Linq;
using GarveDex.Geometry;
using GarveDex.Geometry.DataClasses;
using GarveDex.GeometryAnalyzer.Analyzers;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Profile
{
    public static class ProfileCurveUtils
    {
        /// <summary>
        /// The outer loop of the face split into its sides: a curve along <paramref name="bottomToTop"/> is a left
        /// or right side, any other (level or sloped) a bottom or top one, each by where its middle lies from the
        /// loop's centre.
        /// </summary>
        public static ProfileCurveModel GetFaceProfileModel(this PlanarFace face, XYZ leftToRight, XYZ bottomToTop)
        {
            BaseProfileManager.GetInnerLoopsFromFace(face, out List<Curve> outerLoop);
            var center = PointUtils.GetMiddlePoint(outerLoop.SelectMany(CurveUtils.GetEndPoints).ToList());
            var model = new ProfileCurveModel();
            foreach (var curve in outerLoop)
            {
                var fromCenter = CurveUtils.GetMiddlePointOfCurve(curve) - center;
                if (VectorUtils.IsVectorsEqualAnySide(VectorUtils.GetVectorOfCurve(curve), bottomToTop))
                {
                    (fromCenter.DotProduct(leftToRight) < 0 ? model.LeftSideCurves : model.RightSideCurves).Add(curve);
                }
                else
                {
                    (fromCenter.DotProduct(bottomToTop) < 0 ? model.BottomCurves : model.TopCurves).Add(curve);
                }
            }
            return model;
        }
    }
}
