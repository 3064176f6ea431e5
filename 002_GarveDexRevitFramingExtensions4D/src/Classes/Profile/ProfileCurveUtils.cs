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
        /// The outer loop of the face split into its sides.
        /// </summary>
        public static ProfileCurveModel GetFaceProfileModel(this PlanarFace face, XYZ leftToRight, XYZ bottomToTop)
        {
            BaseProfileManager.GetInnerLoopsFromFace(face, out List<Curve> outerLoop);
            return ProfileCurveModelAnalyzer.GetProfileCurveModel(outerLoop.ConvertToArray(), null, leftToRight, bottomToTop);
        }

        /// <summary>
        /// The loops of the profile's cut-outs at its bottom (door openings): each closed along the bottom's line.
        /// </summary>
        public static List<List<Curve>> CalculateDoorVirtualClosedLoops(ProfileCurveModel profile, XYZ topDir, bool onlyClosed)
        {
            return profile == null
                ? new List<List<Curve>>()
                : GarveDex.GeometryAnalyzer.Analyzers.SideCutOut.SideCutOutAnalyzer.GetCutOutLoops(profile.AllCurves, profile.BottomCurves.FirstOrDefault());
        }
    }
}
