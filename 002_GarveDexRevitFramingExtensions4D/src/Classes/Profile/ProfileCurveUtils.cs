using System.Collections.Generic;
using GarveDex.Geometry;
using GarveDex.Geometry.DataClasses;
using GarveDex.GeometryAnalyzer.Analyzers;
using Autodesk.Revit.DB;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Profile
{
    public static class ProfileCurveUtils
    {
        /// <summary>
        /// The outer loop of the face split into its sides.
        /// </summary>
        public static ProfileCurveModel GetFaceProfileModel(this PlanarFace face, XYZ leftToRight, XYZ bottomToTop)
        {
            BaseProfileManager.GetInnerLoopsFromFace(face, out List<Curve> outerLoop);
            return ProfileCurveModelAnalyzer.GetProfileCurveModel(outerLoop.ConvertToArray(), null, leftToRight, bottomToTop);
        }
    }
}
