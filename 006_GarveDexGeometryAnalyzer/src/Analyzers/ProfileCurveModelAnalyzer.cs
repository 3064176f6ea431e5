using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Geometry;
using GarveDex.Geometry.DataClasses;

namespace GarveDex.GeometryAnalyzer.Analyzers;

public static class ProfileCurveModelAnalyzer
{
    /// <summary>
    /// The closed profile split into its sides: a curve along <paramref name="bottomToTop"/> is a left or right
    /// side, any other (level or sloped) a bottom or top one, each by where its middle lies from the profile's
    /// centre. The document only helps to show the curves while debugging; none is needed.
    /// </summary>
    public static ProfileCurveModel GetProfileCurveModel(CurveArray profile, Document doc, XYZ leftToRight, XYZ bottomToTop)
    {
        var curves = profile.Cast<Curve>().ToList();
        var center = PointUtils.GetMiddlePoint(curves.GetEndPoints());
        var model = new ProfileCurveModel();
        foreach (var curve in curves)
        {
            var fromCenter = curve.GetMiddlePointOfCurve() - center;
            if (curve.GetVectorOfCurve().IsVectorsEqualAnySide(bottomToTop))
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
