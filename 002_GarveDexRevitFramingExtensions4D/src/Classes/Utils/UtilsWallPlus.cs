using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using GarveDex.Revit.FramingExtensions4D.Classes.DataClasses;
using GarveDex.Revit.FramingExtensions4D.Classes.Profile;

namespace GarveDex.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Helpers of the frame elements' location lines.
    /// </summary>
    public static partial class UtilsWallPlus
    {
        /// <summary>
        /// The end of the curve (0 or 1) nearer to the point.
        /// </summary>
        public static int GetLocationCurveEndFromPoint(Curve curve, XYZ point)
        {
            return curve.GetEndPoint(0).DistanceTo(point) <= curve.GetEndPoint(1).DistanceTo(point) ? 0 : 1;
        }

        /// <summary>
        /// Gives the curve exactly <paramref name="count"/> framing beams: the ones past the count are deleted from
        /// the document, empty entries stand for the ones still to be placed.
        /// </summary>
        public static void RemoveAddSegmentFramingBeams(ProfileCurve profileCurve, int count, Document doc)
        {
            var beams = profileCurve.FramingBeamsMngr.FramingBeams ??= new List<FramingBeam>();
            foreach (var beam in beams.Skip(count).Where(x => x != null))
                beam.RemoveAll(doc);
            if (beams.Count > count)
                beams.RemoveRange(count, beams.Count - count);
            while (beams.Count < count)
                beams.Add(new FramingBeam());
        }

        /// <summary>
        /// Places the beam on the line with the type. The joins at its ends (none where
        /// <paramref name="disallowJoins"/>) are made by the engine's creators, which this build does not hold.
        /// </summary>
        public static void AssignLocationCurve(FamilyInstance beam, Line line, FamilySymbol symbol, FramingBeamsManager beamsManager, bool disallowJoins)
        {
            if (beam.Location is LocationCurve location && line != null)
                location.Curve = line;
            if (symbol != null && beam.GetTypeId() != symbol.Id)
                beam.ChangeTypeId(symbol.Id);
        }
    }
}
