using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    public static class CustomJoinUpdaterUtils
    {
        /// <summary>
        /// Marks the beams that a custom connection placed on the segment as built in place (the connection is
        /// assembled where it stands).
        /// </summary>
        public static void SetBuildInPlaceParameter(VerticalFrameSegment segment, Document doc, CustomConnectionBase connection)
        {
            foreach (var beam in segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams ?? new System.Collections.Generic.List<FramingBeam>())
            {
                if (beam?.GetBeam(doc) is { } element)
                    BeamCreator.SetBuildInPlace(element, connection != null);
            }
        }
    }
}
